/// <summary>
/// Stores and reads the reached level number as one integer in PlayerPrefs.
/// </summary>
public static class SaveLoad
{
  public static string field = "level";

  public static void Save(int level)
  {
    UnityEngine.PlayerPrefs.SetInt(field, level);
  }

  public static bool HasSave()
  {
    return UnityEngine.PlayerPrefs.HasKey(field);
  }

  public static int Load()
  {
    return UnityEngine.PlayerPrefs.GetInt(field);
  }
}

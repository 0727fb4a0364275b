using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the user's data in a file of the given name in Application.persistentDataPath.
/// </summary>
public class UserDataManager : MonoBehaviour
{
    [SerializeField] private string itsFileName;

    /// <summary>
    /// Null when nothing is stored yet.
    /// </summary>
    public byte[] ReadBytes()
    {
        string thePath = Path.Combine(Application.persistentDataPath, itsFileName);

        return File.Exists(thePath) ? File.ReadAllBytes(thePath) : null;
    }

    public void WriteBytes(byte[] theBytes)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, itsFileName), theBytes);
    }
}

/*
 * Saves and loads textures as image files under Application.persistentDataPath, so each fileName
 * is relative to that folder. The save methods encode to JPG or PNG and overwrite any existing
 * file, and do nothing for a null texture. LoadTexture returns null when the file is absent.
 * GetFilePath builds every path the other methods use.
 */
using System.IO;
using UnityEngine;

public static class FileUtils
{
    public static void SaveTextureJPG(Texture2D tex, string fileName, int quality = 75)
    {
        if (tex != null)
        {
            string path = GetFilePath(fileName);
            var bytes = tex.EncodeToJPG(quality);
            File.WriteAllBytes(path, bytes);
        }
    }

    public static void SaveTexturePng(Texture2D tex, string fileName)
    {
        if (tex != null)
        {
            string path = GetFilePath(fileName);
            var bytes = tex.EncodeToPNG();
            File.WriteAllBytes(path, bytes);
        }
    }

    public static Texture2D LoadTexture(string fileName)
    {
        string path = GetFilePath(fileName);
        if(File.Exists(path))
        {
            var fileData = File.ReadAllBytes(path);
            if (fileData != null)
            {
                // LoadImage resizes this 1x1 placeholder to the decoded image's real size.
                var tex = new Texture2D(1, 1);
                tex.LoadImage(fileData);
                return tex;
            }
        }
        return null;
    }

    public static void DeleteFile(string fileName)
    {
        string path = GetFilePath(fileName);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static string GetFilePath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }
}

/*
 * The promotion's texture cache. PlayerPrefs keeps, under a URL key, the URL an image came from
 * and, under a file key, the name of the PNG file saved in Application.persistentDataPath. A
 * cache entry counts only when its stored URL equals the current one and its file exists.
 */
using System.IO;
using UnityEngine;

namespace Percent
{
    /// <summary>퍼센트 이미지 캐시 관리 클래스</summary>
    public class ImageManager
    {
        /// <summary>해당 URL의 이미지 캐시 파일이 있는 지 확인하는 메소드.</summary>
        internal bool isCacheExist(string urlKey, string fileKey, string url)
        {
            return PlayerPrefs.HasKey(urlKey) && PlayerPrefs.GetString(urlKey) == url
                && PlayerPrefs.HasKey(fileKey) && File.Exists(getPath(PlayerPrefs.GetString(fileKey)));
        }

        /// <summary>게임의 메인 이미지나 아이콘 이미지 캐시 파일이 있는 지 확인하는 메소드.</summary>
        internal bool isCacheExist(int gameId, string url)
        {
            return isCacheExist("percentGameImgUrl" + gameId, "percentGameImgFileName" + gameId, url)
                || isCacheExist("percentGameIconImgUrl" + gameId, "percentGameIconImgFileName" + gameId, url);
        }

        /// <summary>캐시 파일에서 텍스쳐를 읽는 메소드. 실패하면 null.</summary>
        internal Texture2D loadTextureFromCache(string fileKey)
        {
            string path = getPath(PlayerPrefs.GetString(fileKey));
            if (!File.Exists(path))
                return null;
            Texture2D texture = new Texture2D(2, 2);
            return texture.LoadImage(File.ReadAllBytes(path)) ? texture : null;
        }

        /// <summary>텍스쳐를 캐시 파일로 저장하는 메소드.</summary>
        internal void saveTexture(string urlKey, string fileKey, Texture2D texture, string url)
        {
            byte[] png = texture.EncodeToPNG();
            if (png == null)
                return;
            string fileName = fileKey + ".png";
            File.WriteAllBytes(getPath(fileName), png);
            PlayerPrefs.SetString(urlKey, url);
            PlayerPrefs.SetString(fileKey, fileName);
            PlayerPrefs.Save();
        }

        private string getPath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}

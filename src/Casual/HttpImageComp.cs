/*
 * Shows a remote image in the sibling UI Image and caches the file on disk under
 * persistentDataPath/DownloadImage. Load checks the URL and picks a file name. It then either
 * shows the cached file at once or starts a coroutine that downloads, saves and then displays the
 * image. UpdateImage decodes the file into a new texture and sprite, destroying the texture it
 * made before, and OnDestroy releases the last one. The cache path lives in fields set by Load and
 * read again when the download completes.
 */
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
namespace Casual
{
    public class HttpImageComp : MonoBehaviour
    {
        private string rootPath;
        private string imagePath;
        private string imageName;
        private Image uiImageComp;
        // The texture this component made for the image it shows.
        private Texture2D texture;
        private void Awake()
        {
            rootPath = Path.Combine(Application.persistentDataPath, "DownloadImage");
            uiImageComp = gameObject.GetComponent<Image>();
        }

        /// <summary>
        /// A URL that fails the pattern is logged and ignored, and the current sprite stays. A
        /// non-empty name is used as the cache file name; otherwise one is derived from the URL.
        /// </summary>
        public void Load(string url, string name = null)
        {
            if (!IsURL(url))
            {
                Debug.LogErrorFormat("url 错误:{0}", url);
                return;
            }

            imageName = CheckName(name, url);
            imagePath = Path.Combine(rootPath, imageName);
            Debug.LogFormat("图片名称:{0}", imageName);
            Debug.LogFormat("文件夹跟路径:{0}", rootPath);
            if (IsExists())
            {
                Debug.LogFormat("存在缓存图{0}，使用本地", imageName);
                UpdateImage();
                return;
            }

            Debug.LogFormat("不存在缓存图{0}，开始下载", imageName);
            StartCoroutine(DonwloadImage(url));
        }

        IEnumerator DonwloadImage(string url)
        {
            using (UnityWebRequest www =  UnityWebRequest.Get(url))
            {
                yield return www.SendWebRequest();
                // An error status's body is no image: it is not saved, so a later load asks again.
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.LogErrorFormat("下载错误:{0}", www.error);
                    yield break;
                }

                // Unity's overloaded bool check is false once the object is destroyed, so a
                // component destroyed mid-download neither saves the file nor touches the image.
                if (!gameObject)
                {
                    yield break;
                }

                byte[] bytes = www.downloadHandler.data;
                SaveImage(bytes, imagePath);
                UpdateImage();
            } 
        }

        void SaveImage(byte[] bytes, string path)
        {
            FileStream fs = new FileStream(path, FileMode.Create);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
        }

        void UpdateImage()
        {
            if (uiImageComp)
            {
                Sprite sprite = LoadLocalImage();
                // The old texture is destroyed only once a new sprite has decoded, so a failed
                // read or decode leaves the current picture showing.
                if (sprite)
                {
                    Destroy(texture);
                    texture = sprite.texture;
                    uiImageComp.sprite = sprite;
                }
            }
        }

        void OnDestroy()
        {
            Destroy(texture);
        }

        Sprite LoadLocalImage()
        {
            try
            {
                FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
                fs.Seek(0, SeekOrigin.Begin);
                //创建文件长度的buffer数组
                byte[] bytes = new byte[fs.Length];
                //将文件流读入buffer中
                fs.Read(bytes, 0, (int)bytes.Length);
                //关闭文件流
                fs.Close();
                // The 1024x1024 size is only a starting value: LoadImage resizes the texture to
                // the decoded image and returns false for bytes that are not a PNG or JPEG, which
                // gives a null sprite.
                Texture2D texture = new Texture2D(1024, 1024);
                if (!texture.LoadImage(bytes))
                {
                    return null;
                }

                // The rect covers the whole texture, and pivot (0,0) is the sprite's bottom-left
                // corner.
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            }
            catch (Exception e)
            {
               Debug.LogErrorFormat("LoadLocalImage 错误:{0}", e.Message);
               return null;
            }  
        }

        private bool IsURL(string url)
        {
            try
            {
                string str = @"^http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$";
                return Regex.IsMatch(url, str);
            }
            catch (Exception e)
            {
               Debug.LogErrorFormat("非法的URL:{0}  -  {1}", url, e.Message);
               return false;
            }
        }

        string CheckName(string name,string url)
        {
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }

            return url.Replace("/", "_").Replace(":", "_");
        }

        bool IsExists()
        {
            // Creating the folder here ensures SaveImage has a directory to write into; a folder
            // that was just created cannot yet hold the file, hence the early false.
            if (!Directory.Exists(rootPath))
            {
                Directory.CreateDirectory(rootPath);
                return false;
            }

            return File.Exists(imagePath);
        }
    }
}

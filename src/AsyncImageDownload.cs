/*
 * Fetches images by URL or from a local path and reports each result to a callback as a path and a
 * Texture, with a null texture on failure. Downloads are saved in a fixed cache directory under
 * the MD5 hash of the URL, so a later request for the same URL reads that file instead of the
 * network. Decoded textures also go into an in-memory dictionary, and a hit there skips reading
 * the file. All work runs in coroutines on one lazily created component that survives scene loads,
 * so callers should go through Instance.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 处理图片下载及load本地图片
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private const string IMG_SD_PATH = "/storage/emulated/0/.android/.imgcache/.img/";
    /// <summary>
    /// This stays "/" until Instance is first read and sets it to the cache directory, and every
    /// cache path is built from it.
    /// </summary>
    private static string defImgPath = "/";

    private static AsyncImageDownload _instance;
    /// <summary>
    /// The first read creates the host GameObject and marks it DontDestroyOnLoad, so the cache and
    /// running coroutines outlive scene changes. It also creates the cache directory before any
    /// download writes to it.
    /// </summary>
    public static AsyncImageDownload Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("AsyncImageDownload");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<AsyncImageDownload>();

                defImgPath = IMG_SD_PATH;
                if (!Directory.Exists(defImgPath))
                {
                    Directory.CreateDirectory(defImgPath);
                }
            }

            return _instance;
        }
    }


    /// <summary>
    /// 下载图片，下载后写入本地文件
    /// 当图片已经存在时不会重新下载
    /// 
    /// 一般用默认大小就能满足大多数图像显示的需求
    /// 
    /// width:	图像宽
    /// height: 图像高
    /// 
    /// </summary>
    /// <param name="url"></param>
    /// <param name="completeEvent"></param>
    public void downloadImage(string url, Action<string, Texture> completeEvent, int width = 128, int height = 128)
    {
        if (url == null || url.Length < 1)
        {
            if (completeEvent != null)
            {
                completeEvent(string.Empty, null);
            }

            return;
        }

        // The hash makes a file-system-safe name, and a given URL always gets the same cache file.
        string saveName = calculateMD5Hash(url);
        if (!File.Exists(defImgPath + saveName))
        {
            Debug.Log("DownloadImage");
            StartCoroutine(DownloadImage(url, saveName, completeEvent, width, height));
        }
        else
        {
            Debug.Log("LoadLocalImage");
            // The null path makes the loader read from the cache directory, and the hash serves as
            // both the file name and the memory-cache key.
            StartCoroutine(LoadLocalImage(null, saveName, completeEvent, width, height));
        }
    }


    /// <summary>
    /// load本地图片
    /// 
    /// 一般用默认大小就能满足大多数图像显示的需求
    /// 
    /// width:	图像宽
    /// height: 图像高
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="completeEvent"></param>
    public void loadLocalImage(string filePath, Action<string, Texture> completeEvent, int width = 128, int height = 128)
    {
        if (string.IsNullOrEmpty(filePath) == true)
        {
            if (completeEvent != null)
            {
                completeEvent(filePath, null);
            }
        }
        else if (File.Exists(filePath) == true)
        {
            Debug.Log("loadLocalImage");
            StartCoroutine(LoadLocalImage(filePath, null, completeEvent, width, height));
        }
        else
        {
            if (completeEvent != null)
            {
                completeEvent(filePath, null);
            }
        }
    }


    // 下载图片
    private IEnumerator DownloadImage(string url, string saveName, Action<string, Texture> completeEvent, int width = 128, int height = 128)
    {
        Debug.Log("downloading new image, SaveName: " + saveName + ", SavePath: " + defImgPath + ", url: " + url);

        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error) == true)
        {
            // Responses of 100 bytes or fewer count as failures and are not written to disk.
            if (www.bytes != null && www.bytes.Length > 100)
            {
                //然后创建一个2D纹理，用于存储上面已经加载的图片
                // 初步设置为128
                Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);

                // The bytes are written before decoding, so later requests for this URL take the
                // local branch. The width and height are only an initial size, because LoadImage
                // replaces them with the image's own size.
                byte[] pngData = www.bytes;
                File.WriteAllBytes(defImgPath + saveName, pngData);
                //用图片加载的原始字节纹理
                texture.LoadImage(pngData);
                // Dictionary.Add throws on a duplicate key, and two requests for the same URL
                // started before either one finished can both reach this point.
                if (!levelpic.ContainsKey(saveName))
                {
                    // 保存缓存
                    AddLevelTexture(saveName, texture);
                }

                if (completeEvent != null)
                {
                    completeEvent(defImgPath + saveName, texture);
                }
            }
            else
            {
                if (completeEvent != null)
                {
                    completeEvent(defImgPath + saveName, null);
                }
            }
        }
        else
        {
            if (completeEvent != null)
            {
                completeEvent(defImgPath + saveName, null);

                Debug.Log("DownloadImage, url: " + url + ", saveName: " + saveName + ", www.error: " + www.error);
            }
        }
    }


    // load本地图片
    private IEnumerator LoadLocalImage(string filePath, string saveName, Action<string, Texture> completeEvent, int width = 128, int height = 128)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            filePath = defImgPath;
        }
        if (saveName == null)
        {
            saveName = filePath;
            filePath = string.Empty;
        }

        filePath = "file:///" + filePath + saveName;

        // On a cache hit nothing is yielded, so the callback runs inside the StartCoroutine call.
        if (GetLevelTexture(saveName) == null)
        {
            WWW www = new WWW(filePath);
            yield return www;

            if (string.IsNullOrEmpty(www.error) == true)
            {
                if (www.bytes != null && www.bytes.Length > 100)
                {
                    //然后创建一个2D纹理，用于存储上面已经加载的图片
                    Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);

                    //用图片加载的原始字节纹理
                    texture.LoadImage(www.bytes);

                    if (!levelpic.ContainsKey(saveName))
                    {
                        // 保存缓存
                        AddLevelTexture(saveName, texture);
                    }

                    if (completeEvent != null)
                    {
                        completeEvent(filePath, texture);
                    }
                }
                else
                {
                    if (completeEvent != null)
                    {
                        completeEvent(filePath, null);
                    }
                }
            }
            else
            {
                if (completeEvent != null)
                {
                    completeEvent(filePath, null);

                    Debug.Log("LoadLocalImage, filePath: " + filePath + ", saveName: " + saveName + ", www.error: " + www.error);
                }
            }
        }
        else
        {
            if (completeEvent != null)
            {
                completeEvent(filePath, GetLevelTexture(saveName));
            }
        }
    }


    // 获取md5
    public static string calculateMD5Hash(string input)
    {
        // The input becomes bytes via Encoding.Default, and each of the 16 hash bytes turns into
        // two uppercase hex digits, so a byte of 10 gives "0A".
        StringBuilder sb = new StringBuilder();
        try
        {
            MD5 md5 = new MD5CryptoServiceProvider();

            // 由对象转成字节数组
            byte[] hash = Encoding.Default.GetBytes(input);

            // get hash result after compute it
            hash = md5.ComputeHash(hash);

            for (int i = 0; i < hash.Length; i++)
            {
                //change it into 2 hexadecimal digits
                //for each byte
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            // Only the stack trace is logged, and the digits appended so far are returned.
            Debug.Log("calculateMD5Hash error: " + ex.StackTrace);
        }

        return sb.ToString();
    }


    /// <summary>
    /// Both loaders share this in-memory cache, and nothing here ever removes an entry.
    /// </summary>
    private Dictionary<string, Texture> levelpic = new Dictionary<string, Texture>();

    private void AddLevelTexture(string saveName, Texture tex)
    {
        levelpic.Add(saveName, tex);
    }

    private Texture GetLevelTexture(string key)
    {
        if (levelpic.ContainsKey(key) == true)
            return levelpic[key];

        return null;
    }

    void Awake()
    {
        // This stops Unity's per-frame callbacks only, and coroutines started here keep running.
        enabled = false;
    }
}

/*
 * Device and file-system utilities. IsPhone classifies the device by model name first and then by
 * physical screen diagonal. The two folder helpers build a path under Unity's temporary-cache or
 * persistent-data directory and create it on demand, returning an empty string when creation
 * throws an IOException. LoadImgFromFile decodes an image file into a texture, or returns null
 * when the file is absent.
 */
using System;
using System.IO;
using UnityEngine;

namespace PrineLia
{
    /// <summary>
    /// GPGame helper.
    /// </summary>
    public class GPGameHelper
    {
		/// <summary>
		/// 是否手机
		/// </summary>
		/// <returns><c>true</c> if this instance is phone; otherwise, <c>false</c>.</returns>
		public static bool IsPhone()
        {
            if (SystemInfo.deviceModel.Contains("iPhone"))
				return true; //优先判断平台，防止例如：因为iphone plus 尺寸大于5.5，而造成判断失误
			else if(SystemInfo.deviceModel.Contains("iPad"))
				return false;

            // Pixels divided by dpi gives inches: 1080x1920 at 400 dpi is 2.7 by 4.8 inches, a
            // diagonal of about 5.51, so it counts as a phone.
            float widthInches = Screen.width / Screen.dpi;
			float heightInches = Screen.height / Screen.dpi;
			float diagonalInches = Mathf.Sqrt(widthInches * widthInches + heightInches * heightInches);
			
			
			// If Screen.dpi reports 0, the float division yields infinity and the device counts as
			// a tablet.
			if(diagonalInches > 6.5)
			{
				return  false;
			}

			return true;
        }

        /// <summary>
        /// 得到临时文件夹的路径
        /// </summary>
        public static string GetFolderInTemp(string folderName)
        {
            string dirPath = Path.Combine(Application.temporaryCachePath, folderName);
            try
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (IOException ioEx)
            {
                // Only IOException is caught; others, such as UnauthorizedAccessException, reach
                // the caller.
                Debug.Log(ioEx);
                return string.Empty;
            }
            return dirPath;
        }

        /// <summary>
        /// 得到持久化文件夹的路径
        /// </summary>
        public static string GetFolderInPersist(string folderName)
        {
            string dirPath = Path.Combine(Application.persistentDataPath, folderName);
            try
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            catch (IOException ioEx)
            {
                Debug.Log(ioEx);
                return string.Empty;
            }
            return dirPath;
        }

        /// <summary>
        /// 判断图形加速是否开启
        /// </summary>
        /// <returns><c>true</c>, if support advanced effect was ised, <c>false</c> otherwise.</returns>
        public static bool IsSupportAdvancedEffect()
        {
            // Returns false unconditionally.
            return false;
        }

        public static Texture2D LoadImgFromFile(string filePath)
        {
            Texture2D image = null;
            if (File.Exists(filePath))
            {
                byte[] bytes = File.ReadAllBytes(filePath);
                // The 2x2 size is only a starting size; LoadImage resizes the texture to the
                // decoded image's dimensions.
                image = new Texture2D(2, 2);
                image.LoadImage(bytes);
            }

            return image;
        }
    }
}

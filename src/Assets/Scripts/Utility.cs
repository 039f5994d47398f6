/*
 * Static helpers for a Unity game: an MD5 signature over joined strings, case-insensitive searches
 * below a transform, path and file helpers, camera capture to PNG, a coroutine that loads a local
 * texture, tip and title popups under the "UI Root" object, and a starter for effect objects. The
 * helpers keep no state of their own. The popups reuse scene objects found by name, so those names
 * must stay the same between calls.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Model.Logic;
using Object = UnityEngine.Object;
using System.Security.Cryptography;
using System.Diagnostics;

namespace Assets.Scripts
{
    public class Utility
    {
        //-----------------------------------------
        // public static member variable and method
        //-----------------------------------------
        public static bool NotChangeFightModel = false;
        public static string MakeSign(params string[] pars)
        {
            // Joins every argument in order, with no separator, between fixed prefix and suffix
            // strings. It hashes the UTF-8 bytes with MD5 and returns 32 lowercase hex characters;
            // with no arguments only the prefix and suffix are hashed.
            var sb = new StringBuilder();
            sb.Append("<SIGN_PREFIX>");
            for (int i = 0; i < pars.Length; i++)
            {
                sb.Append(pars[i]);
            }
            sb.Append("<SIGN_SUFFIX>");
            var md5 = new MD5CryptoServiceProvider();
            byte[] sbt = Encoding.UTF8.GetBytes(sb.ToString());
            byte[] md5t = md5.ComputeHash(sbt);
            var result = BitConverter.ToString(md5t).Replace("-", string.Empty);
            return result.ToLower();
        }
        public static Transform FindChild(Transform parent, string name)
        {
            // Passing true includes inactive descendants, and the result also contains the parent
            // itself, hence the skip below. Names compare case-insensitively, and the first match
            // in the returned order wins, or null if none.
            var childs = parent.GetComponentsInChildren<Transform>(true);
            foreach (var child in childs)
            {
                if (child == parent)
                    continue;
                if (child.name.ToLower() == name.ToLower())
                    return child;
            }
            return null;
        }
        public static List<Transform> FindAllChild(Transform parent, string name)
        {
            List<Transform> resultChilds = new List<Transform>();
            // Uses the same case-insensitive exact-name match as FindChild but collects every
            // match, returning an empty list when there are none.
            var childs = parent.GetComponentsInChildren<Transform>(true);
            foreach (var child in childs)
            {
                if (child == parent)
                    continue;
                if (child.name.ToLower() == name.ToLower())
                    resultChilds.Add(child);
            }
            return resultChilds;
        }

        public static List<Transform> FindAllChildContainName(Transform parent, string name)
        {
            List<Transform> resultChilds = new List<Transform>();
            var childs = parent.GetComponentsInChildren<Transform>(true);
            foreach (var child in childs)
            {
                if (child == parent)
                    continue;
                // Unlike the other searches, this matches on a substring and keeps only objects
                // active in the hierarchy, even though inactive ones are fetched.
                if (child.name.ToLower().Contains(name.ToLower()) && child.gameObject.activeInHierarchy)
                    resultChilds.Add(child);
            }
            return resultChilds;
        }

        //设置渐变颜色
        public static Color ConvertToColor(float r, float g, float b, float a)
        {
            // Only r, g and b are scaled from 0-255 to 0-1; alpha is taken as already normalized,
            // so (255, 128, 0, 0.5) gives about (1, 0.502, 0, 0.5).
            Color color = new Color(r / 255, g / 255, b / 255, a);
            return color;
        }

        //获取动画的名字
        public static string GetAnimatorCurrentStateName(Animator animator, AnimatorStateInfo stateInfo)
        {
            if (animator == null || animator.runtimeAnimatorController == null)
                return string.Empty;
            // Finds the state by testing each clip name against the state info, so it only works
            // where a state shares its clip's name. It returns empty otherwise, or when there is
            // no animator or controller.
            var clips = animator.runtimeAnimatorController.animationClips;
            foreach (var clip in clips)
            {
                if (stateInfo.IsName(clip.name))
                    return clip.name;
            }
            return string.Empty;
        }
        public static List<string> GetFilesName(string path, string fileType)
        {
            var dir = Environment.CurrentDirectory;
            // The path is appended straight to the working directory, so it needs its own leading
            // separator.
            dir += path;
            List<string> files = Directory.GetFiles(dir).ToList<string>();
            // fileType is a '|'-separated list compared with Path.GetExtension, which includes the
            // dot, so entries must look like ".png" and be lowercase; for example ".png|.jpg"
            // keeps "Hero.PNG", which is returned as "Hero".
            files =files.Where(s => fileType.Split('|').Contains(Path.GetExtension(s).ToLower())).ToList();
            var result = new List<string>();
            foreach (var file in files)
            {
                result.Add(Path.GetFileNameWithoutExtension(file));
            }
            return result;

        }
        /// <summary>
		/// Gets the standard frame time.
		/// </summary>
		/// <returns>The standard frame time.</returns>
		public static float GetStandardFrameTime()
        {
            return 0.016666668f;//frame rate 60 inverse value
        }
        /// <summary>
		/// 截取camera screen shot
		/// </summary>
		/// <returns>The captured texture.</returns>
        public static Texture2D CaptureCamera(Camera camera, Rect rect, string savePath)
        {
            // Renders the camera once into a temporary texture of the rect's size, with width and
            // height truncated to integers.
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            camera.targetTexture = rt;
            camera.Render();
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            // ReadPixels reads from RenderTexture.active, so the active texture must be set before
            // this call; Apply uploads the pixels so the returned texture can be drawn.
            screenShot.ReadPixels(rect, 0, 0);
            screenShot.Apply();
            // Points the camera back at the screen and clears the active texture before the
            // temporary one is destroyed; the caller owns the returned texture.
            camera.targetTexture = null;
            camera.Render();
            RenderTexture.active = null;
            GameObject.DestroyImmediate(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            var dir = Path.GetDirectoryName(savePath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(savePath, bytes);
            return screenShot;
        }
        public static string GetStramingAssetsPath()
        {
            string path = string.Empty;
            // Creates the folder under Application.dataPath when it is missing; the trailing slash
            // lets file names be appended directly.
            path = Application.dataPath + "/StreamingAssets/";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
        public static string GeWriteAblePath()
        {
            return Application.persistentDataPath + "/";
        }
        public static void CreateFile(string path, string name, byte[] info)
        {
            FileInfo fileInfo = new FileInfo(path + "//" + name);
            Stream stream;
            if (!fileInfo.Exists)//如果此文件不存在则创建
            {
                stream = fileInfo.Create();
            }
            else//如果此文件存在则打开
            {
                // Truncate empties an existing file first, so no old bytes remain past the new
                // content's length.
                stream = fileInfo.Open(FileMode.Truncate, FileAccess.Write);
            }
            stream.Write(info, 0, info.Length);
            stream.Close();
            stream.Dispose();
        }
        /// <summary>
        /// Instance method that returns each line of the file as a list entry. It gives an empty
        /// list for an empty file, or null after logging when the file cannot be opened.
        /// </summary>
        public List<string> LoadFile(string path, string name)
        {
            StreamReader streamReader = null;
            try
            {
                streamReader = File.OpenText(path + "//" + name);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("加载文件失败" + e.StackTrace);
                return null;
            }
            string line;
            List<string> list = new List<string>();
            while ((line = streamReader.ReadLine()) != null)
            {
                list.Add(line);
            }
            streamReader.Close();
            streamReader.Dispose();
            return list;
        }
        public static IEnumerator LoadTextureFromLocal(string path, GameObject sender, Action<Texture2D, GameObject> loadComplated)
        {
            WWW www = new WWW("file:///" + path);
            yield return www;
            if (www.isDone)
                loadComplated(www.texture, sender);
        }
        public static void ShowTips(string content, float? lifeTime = null)
        {
            // GameObject.Find only sees active objects, so a hidden tip box is not reused and a
            // new one is created.
            GameObject go = GameObject.Find("Tipbox(Clone)");
            if (go == null)
            {
                go = Object.Instantiate<GameObject>(GameResource.Load("Prefabs/UI/Tipbox") as GameObject);
                // Renaming to the searched name lets later calls find this instance; it is
                // parented under "UI Root", then given unit scale and a fixed local position.
                go.name = "Tipbox(Clone)";
                go.transform.SetParent(GameObject.Find("UI Root").transform, true);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(-1900, 310, 0);
            }
            go.transform.FindChild("TipboxLabel").GetComponent<UILabel>().fontSize = 20;
            go.transform.FindChild("TipboxLabel").GetComponent<UILabel>().text = UIGlobCtr.ReturnSkillCodeString(content, "FFFF66");
            // Each call with a lifetime adds another EffectCtr component rather than reusing one.
            if (lifeTime != null)
                go.AddComponent<EffectCtr>().lasttime = (float)lifeTime;
        }
        public static void ShowTitle(string content, float? lifeTime = null)
        {
            GameObject go = GameObject.Find("Titlebox");
            if (go == null)
            {
                go = Object.Instantiate<GameObject>(GameResource.Load("Prefabs/UI/Titlebox") as GameObject);
                go.name = "Titlebox";
                go.transform.SetParent(GameObject.Find("UI Root").transform, true);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localPosition = new Vector3(-1900, 310, 0);
            }
            Component titleLabel = go.transform.FindChild("TitleboxLabel");
            titleLabel.GetComponent<UILabel>().fontSize = 20;
            titleLabel.GetComponent<UILabel>().text = content;
            if (lifeTime != null)
                go.AddComponent<EffectCtr>().lasttime = (float)lifeTime;
        }
        public static void ShowUpgrade(string content, float? lifeTime = null)
        {
        }
        /// <summary>
        /// 播放特效用
        /// </summary>
        /// <param name="effectObj"></param>
        public static void EffectBegin(GameObject effectObj,bool isPlayerEffect = false)
        {
            // Ray line effects are initialized on all descendants, including inactive ones, before
            // any delay starts.
            RayLineEffectCtr[] rayLineEffects = effectObj.GetComponentsInChildren<RayLineEffectCtr>(true);
            foreach (RayLineEffectCtr rayLineEffect in rayLineEffects)
            {
                rayLineEffect.Init();
            }

            // Without the true argument only active Delay components are found; every one gets the
            // player flag, but only root delays are started.
            Delay[] delayList = effectObj.GetComponentsInChildren<Delay>();
            foreach (Delay delayItem in delayList)
            {
                delayItem.IsPlayerEffect = isPlayerEffect;
                if (!delayItem.IsRoot)
                    continue;

                delayItem.DelayStart();
            }

            EffectCtr effectCtr = effectObj.GetComponent<EffectCtr>();
            if (effectCtr != null)
            {
                effectCtr.Begin();
            }
        }

		//--------------------------
		// debug 

		public static void DebugLog(string msg)
		{
		}


    }
}

/*
 * Manages a particle container, runs the hotfix download flow and offers a static utility class. A
 * proxy fetches a text config listing asset bundles, keeps only lines not already in Unity's cache
 * and posts them as "hotfix_download_finished". The mediator shows the total size in MB in a
 * confirmation dialog and then hands the list to the view, or posts "server_time_loaded" when
 * there is nothing to get or the user declines. The view downloads bundles one at a time and
 * updates its progress bar, then posts "server_time_loaded". The utilities cover time formatting,
 * gzip decompression and NGUI widget helpers.
 */
using System;
using UnityEngine;
using System.Collections;
using PrivetorLab.Core;
using System.Text;
using System.IO;
using System.Globalization;

using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

using PrideRo;

/// <summary>
/// Singleton that parents spawned particle objects under one container on the "Particles" layer.
/// </summary>
public class WorldParticleManager : BaseMonoSingleton<WorldParticleManager>
{
    Camera particleCamera;
    GameObject paricleContainer;

    /// <summary>
    /// Builds the container; CreateParticle and AddPariticle both use it, so they may only be
    /// called after Start has run.
    /// </summary>
    void Start()
    {
        particleCamera = transform.Find("Camera").GetComponent <Camera>();
        paricleContainer = NGUITools.AddChild(gameObject);
        paricleContainer.name = "ParicleContainer";
        paricleContainer.layer = LayerMask.NameToLayer("Particles");
    }

    /// <summary>
    /// Instantiates the prefab under the container and sets it active only when _showWhenInit is
    /// true, so callers show it later by default.
    /// </summary>
    public GameObject CreateParticle(GameObject _prefab, bool _showWhenInit = false)
    {
        GameObject _particle = NGUITools.AddChild(paricleContainer, _prefab);
        _particle.gameObject.SetActive(_showWhenInit);
        return _particle; 
    }

  /// <summary>
  /// Creates one instance per prefab, in the same order as the input array.
  /// </summary>
  public GameObject[] CreateParticle(GameObject[] _mulitPrefab, bool _showWhenInit = false)
  { 
        GameObject[] _particles = new GameObject[_mulitPrefab.Length];

        for (int i = 0; i < _particles.Length;i++){
            _particles[i] = CreateParticle(_mulitPrefab[i], _showWhenInit);
        }

        return _particles;
    }

    /// <summary>
    /// Assigning transform.parent keeps the object's world position, so its local position,
    /// rotation and scale are not reset here.
    /// </summary>
    public void AddPariticle(GameObject _go)
    {
        _go.transform.parent = paricleContainer.transform;
    }
}

namespace Fenverix.HotFix{
 

    /// <summary>
    /// Drives the download dialog: it listens for the proxy's result and decides whether the view
    /// downloads or loading moves on.
    /// </summary>
    public class HotfixDownloadMediator : DynamicModuleMediator<HotfixDownloadView>
    {
        #region overrides
        /// <summary>
        /// Supplies the view prefab path and the loading scene's root panel as its parent to the
        /// base mediator.
        /// </summary>
        override protected string ViewPrefabPath{get{return "Prefabs/HotFixView/AssetBundleDownloadView";}}
        override protected GameObject ViewParent{get{return LoadingScene._instance.RootPanel.gameObject;}}
        #endregion

        public override string GetModuleName()
        {
            return "hotfixdownloadmediator";
        }

        protected override void HanlderViewEvent(string msgName, object args)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            // Extends the base list rather than replacing it, so the base class's own
            // notifications are still delivered.
            var _interests = base.ListNotificationInterests();

            _interests.Add("hotfix_download_finished");

            return _interests;
        }

        public override void HandleNotification(INotification notification)
        {
            // The base handler runs first; only the hotfix result is handled here.
            base.HandleNotification(notification);

            switch(notification.Name)
            {
 
                case "hotfix_download_finished":

                    // The body is null when the config request failed and empty when every bundle
                    // is already cached; both cases skip the dialog.
                    List<ConfigCell> _allConfigs = notification.Body as List<ConfigCell>;

                    if(_allConfigs != null && _allConfigs.Count > 0)
                    {
                        // Sizes are summed in bytes and shown with two decimals, e.g. cells of
                        // 1048576 and 524288 bytes give "1.50 MB".
                        string _infoSizeStr = string.Format("test_down load files {0:f2} MB ",HotfixHelper.CalculateAllConfigSizeMB(_allConfigs));

                        var _confirmVO = _infoSizeStr.GetConfirmationVO().
                                                     SetConfrimCallBack(
                                                                        _confirm =>{
                                                                                        // Confirming starts the view's sequential download;
                                                                                        // declining moves loading on just as if nothing
                                                                                        // needed downloading.
                                                                                        if(_confirm)
                                                                                        {
                                                                                            View.HotfixConfigHandler(notification.Body as List<ConfigCell>);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            this.SendNotification("server_time_loaded");
                                                                                        }
                                                                                    return;
                                                                                    }
                                                                       );

                        ConfirmationExtension.ShowConfimView(_confirmVO);
                    }
                    else
                    {
                        SendNotification("server_time_loaded");
                    }

                break;
            }
        }
    }

    /// <summary>
    /// Fetches the hotfix config and turns it into the list of bundles still missing from the local
    /// cache.
    /// </summary>
    public class HotfixDownloadProxy: Proxy
    {
        /// <summary>
        /// Config location under the asset bundle root; each entry's Url is resolved against the
        /// same root.
        /// </summary>
        readonly string HotFixPath = OTA_UITexture.OTA_AssetBundle_Root + "hotfix/HotFixConfig.txt";

        readonly string ConfigFileName = string.Empty;

        ConfigCell [] allHotFixBundle;
        ConfigCell [] assetBundleCached;

        public void DownloadConfig()
        {
            DownloadDataFile();
        }

        /// <summary>
        /// A failed request calls back with null, which the mediator treats like an empty list.
        /// </summary>
        void DownloadDataFile()
        {
            string _config_url = HotFixPath;

            AssetBundleDownloader.Instance.RequestWWW(_config_url,ConfigFileHandler,()=>{
                                                                                            HotfixCellsHandler(null);
                                                                                            return;
                                                                                        }
            );
        }

        void GetLocalCached()
        {

        }

        /// <summary>
        /// Splits the config text into lines and parses each one, so a single bad line is logged
        /// with its index and skipped instead of stopping the rest.
        /// </summary>
        void ConfigFileHandler(string _ab)
        {
            // With CRLF text each line keeps a trailing '\r'; int.Parse allows trailing white
            // space, so the size field still parses.
            string [] _allStr = _ab.Split('\n');

            //clear the reduntant string
            _allStr = Array.FindAll(_allStr,_str => !string.IsNullOrEmpty(_str));

            List<ConfigCell> allConfigCells = new List<ConfigCell>();

            ConfigCell cell = null;

            for(int i = 0; i < _allStr.Length;i++)
            {
                try{

                    cell = ConvertConfigCellData(_allStr[i]);

                    if(cell != null)
                    {
                        allConfigCells.Add(cell);
                    }
                }
                catch
                {
                    HDebug.LogError("index is " + i);
                    HDebug.LogError(_allStr[i]);
                }
            }

            // Sends the list even when it is empty, e.g. when every bundle is already cached.
            HotfixCellsHandler(allConfigCells);
        }

        /// <summary>
        /// Hotfixes the cells handler.
        /// </summary>
        /// <param name="allCells">All cells.</param>
        void HotfixCellsHandler(List<ConfigCell> allCells)
        {
            // Passes allCells as the notification body; it is null on a download failure.
            SendNotification("hotfix_download_finished",allCells);
       }

        /// <summary>
        /// Parses one "url:md5:size" line, e.g. "a.bundle:x:2048" gives Url "a.bundle", MD5 "x" and
        /// Size 2048 bytes. It returns null when that bundle is already cached.
        /// </summary>
        ConfigCell ConvertConfigCellData(string str)
        {
            // end line contains empty string
            if( string.IsNullOrEmpty(str) )
            {
                return null;
            }

            // A line with fewer than three parts or a non-numeric size throws here or below, and
            // ConfigFileHandler catches it.
            var _stingParts = str.Split(':');

            // Checks version 1 of the bundle, the same version number the view passes when
            // downloading.
            var _in_cache = Caching.IsVersionCached(OTA_UITexture.OTA_AssetBundle_Root+_stingParts[0],1);

            var _cell =  !_in_cache ? new ConfigCell(){Url = _stingParts[0] , MD5 = _stingParts[1],Size = int.Parse(_stingParts[2])}
                                    :null;

            return _cell;
        }

         bool IsAssetBundleCached(string _abName)
        {
            return true;
        }
    }

    /// <summary>
    /// One downloadable bundle: Url relative to the asset bundle root and Size in bytes.
    /// </summary>
    public class ConfigCell
    {
        public string Url;
        public string MD5;
        public int Size;
    }

    /// <summary>
    /// Progress view that downloads the confirmed bundles in order and shows the running total
    /// against the overall size in MB.
    /// </summary>
    public class HotfixDownloadView :MonoBehaviour{
        UILabel lab_totalSize , lab_curSize;
        UISlider slider_download;

        float curDownloadSize ;
        float totalSizeMB;
        /// <summary>
        /// Bound in Awake to the downloader's RequestAssetBundle; any method taking URL, version
        /// and an AssetBundle callback fits.
        /// </summary>
        Action<string,int,Action<AssetBundle>> DownloadHandler;


        void Awake()
        {
            lab_totalSize = transform.Find("Process/Label/LabelTotalSize").GetComponent <UILabel>();
            lab_curSize = transform.Find("Process/Label/LabelCurSize").GetComponent <UILabel>();
            slider_download = transform.Find("Process").GetComponent <UISlider>();

            DownloadHandler = AssetBundleDownloader.Instance.RequestAssetBundle;
        }

        /// <summary>
        /// Resets progress before starting at index 0, so the view can be reused for a new list.
        /// </summary>
        public void HotfixConfigHandler(List<ConfigCell> config)
        {
            curDownloadSize = 0 ;

            totalSizeMB = HotfixHelper.CalculateAllConfigSizeMB(config);

            // Uses float's default formatting, e.g. "/ 1.5 MB", not the two-decimal format of the
            // dialog.
            lab_totalSize.text = "/ " + totalSizeMB + " MB";

            DownloadHotfix(config,0);
        }

        void CurSizeLabelReposition()
        {
            var _bounds = NGUIMath.CalculateRelativeWidgetBounds(lab_totalSize.transform);


        }

        /// <summary>
        /// Starts each download from the previous one's callback, so bundles load strictly one
        /// after another. After the last one it posts "server_time_loaded".
        /// </summary>
        void DownloadHotfix(List<ConfigCell> _configs,int index)
        {
            if(index < _configs.Count)
            {
                if(DownloadHandler != null)
                {
                    DownloadHandler(OTA_UITexture.OTA_AssetBundle_Root + _configs[index].Url,1,_ab =>{
                                                                                            if(_ab!=null)
                                                                                            {
                                                                                                // Unload(false) frees the bundle's data but keeps
                                                                                                // any objects already loaded from it.
                                                                                                _ab.Unload(false);
                                                                                            }

                                                                                            // Progress comes from the config's byte size, not
                                                                                            // from the received data. With a total of 1.5 MB and
                                                                                            // a first cell of 1048576 bytes, the slider reaches
                                                                                            // about 0.667.
                                                                                            curDownloadSize += (HotfixHelper.ConvertFromByteToMB(_configs[index].Size));

                                                                                            lab_curSize.text = curDownloadSize.ToString();
                                                                                            slider_download.sliderValue = curDownloadSize / totalSizeMB;

                                                                                            // The pre-increment passes the next index; for the
                                                                                            // last cell it equals Count and ends the chain.
                                                                                            DownloadHotfix(_configs,++index);
                                                                                        }
                    );
                }
            }
            else
            {
                ApplicationFacade.Instance.SendNotification("server_time_loaded");
            }
        }


        /// <summary>
        /// Has the same signature as DownloadHandler: it waits 0.05 seconds and calls back with no
        /// bundle, ignoring url and version.
        /// </summary>
        void DownloadTest(string url,int version,Action<AssetBundle> callback)
        {
            StartCoroutine(test(0.05f,callback));
        }

        System.Collections.IEnumerator test(float time ,Action<AssetBundle> callback)
        {
            yield return new WaitForSeconds(time);

            callback(null);
        }

    }

    /// <summary>
    /// Size helpers shared by the mediator's dialog text and the view's progress.
    /// </summary>
    public class HotfixHelper
    {
        /// <summary>
        /// Sums byte sizes and skips null cells; an empty list gives 0.
        /// </summary>
        internal static int CalculateAllConfigSize(IEnumerable<ConfigCell> config)
        {
            int _totalSize = 0;

            foreach(var _cell in config)
            {
                if(_cell != null)
                {
                    _totalSize += _cell.Size;
                }
            }

            return _totalSize;
        }

        internal static float CalculateAllConfigSizeMB(IEnumerable<ConfigCell> config)
        {
            return ConvertFromByteToMB(CalculateAllConfigSize(config));
        }

        /// <summary>
        /// Divides by 1024 twice, e.g. 1572864 bytes gives 1.5 MB.
        /// </summary>
        internal static float ConvertFromByteToMB(int byteSize)
        {
            return ((float)byteSize) / 1024f/1024f;
        }
    }
}

namespace PrideRo {
    public static class Utils {
        /// <summary>
        /// Appends "/Documents/" to Unity's persistentDataPath, with a trailing slash so file names
        /// can be joined directly.
        /// </summary>
        public static string GetMobileDeviceDocumentsPath()
        {
            string path = Application.persistentDataPath;
            
            return path + "/Documents/";
        }
        /// <summary>
        /// Adds an explicit sign for zero and positive offsets: 8 gives "+8", 0 gives "+0" and -3
        /// gives "-3".
        /// </summary>
        public static string tzString(int n) {
            string s = n.ToString();
            if (n >= 0) {
                s = "+" + s;
            }
            return s;
        }
        public const int secondsPerHour = 3600; //60 * 60;
        public const int secondsPerDay = 86400; //60 * 60 * 24;

        /// <summary>
        /// Total whole hours, not wrapped at 24: 90061 seconds gives 25.
        /// </summary>
        public static int getH(long ts) {
            return (int)(ts / secondsPerHour);
        }
        /// <summary>
        /// Minute within the hour: 90061 seconds gives 1.
        /// </summary>
        public static int getM(long ts) {
            return (int)(ts / 60) % 60;
        }
        /// <summary>
        /// Shifting by timezone plus 24 hours keeps ts positive for any offset down to -24 before
        /// wrapping. E.g. ts 3600 with timezone -5 becomes 72000, which gives "20:00".
        /// </summary>
        public static string ts2HMTime(long ts, int timezone = 0) {
            ts = ts + (timezone + 24) * secondsPerHour;
            int h = getH(ts) % 24;
            int m = getM(ts);
            return string.Format("{0:00}:{1:00}", h, m);
        }
        /// <summary>
        /// Hours wrap at 24 while minutes and seconds are padded: 90061 gives "1:01:01".
        /// </summary>
        public static string ts2HMS(long ts) {
            long h = ts / secondsPerHour % 24;
            ts = ts % secondsPerHour;
            long m = ts / 60;
            long s = ts % 60;
            return string.Format("{0}:{1:00}:{2:00}", h, m, s);
        }

        /// <summary>
        /// Hours are not wrapped. sp is put after the H and M units, e.g. 3725 with sp " " gives
        /// "1H 02M 05S", or "1H 2M 5S" when fixzero is false.
        /// </summary>
        public static string ts2HSMWithUnit(long ts ,string sp = "" ,bool fixzero = true)
        {
              long h = ts / secondsPerHour ;
            ts = ts % secondsPerHour;
            long m = ts / 60;
            long s = ts % 60;

            if(fixzero)
            {
                 return string.Format("{0}H{3}{1:00}M{4}{2:00}S", h, m, s , sp , sp);
            }
            else
            {
                 return string.Format("{0}H{3}{1}M{4}{2}S", h, m, s , sp , sp);
            }
        }
        /// <summary>
        /// A remainder under a full minute is shown as one minute: 3630 gives "1h 01m", and 0 gives
        /// "0h 01m".
        /// </summary>
        public static string ts2HM(long ts) {
            long h = ts / secondsPerHour;
            ts = ts % secondsPerHour;
            long m = ts / 60;
            if (ts < 60) {
                m = 1;
            }
            return string.Format("{0}h {1:00}m", h, m);
        }
        /// <summary>
        /// Extension on long: 90061 gives "1d 1h 1m", with no zero padding.
        /// </summary>
        public static string ts2DHM(this long ts) {
            long h = ts / secondsPerHour;
            long d = h / 24;
            h = h % 24;
            ts = ts % 3600;
            long m = ts / 60;
            return string.Format("{0}d {1}h {2}m", d, h, m);
        }
        /// <summary>
        /// Keeps the panel's top clip edge and stretches the bottom edge down to -screenHeight.
        /// E.g. centre y 0, height 200 and screen height 640 give top 100, new height 740 and new
        /// centre -270.
        /// </summary>
        public static void InitPanelClipRangeByScreenHeight(UIPanel panel) {
            float x = panel.clipRange.x;
            float y = panel.clipRange.y;
            float _y = y + panel.clipRange.w / 2;
            float _t = -UIRoot.screenHeight;
            float w = System.Math.Abs(_t - _y);
            y = _y + (_t - _y) / 2;
            float z = panel.clipRange.z;
            panel.clipRange = new Vector4(x, y, z, w);
        }
        /// <summary>
        /// Same split as ts2DHM, but it also returns days, hours and minutes separately through the
        /// out parameters.
        /// </summary>
        public static string ts2SeperateDHM(long ts, out int d, out int h, out int m) {
            h = (int)(ts / secondsPerHour);
            d = h / 24;
            h = h % 24;
            ts = ts % 3600;
            m = (int)(ts / 60);
            Mathf.Clamp(m, 0, m);
            return string.Format("{0}d {1}h {2}m", d, h, m);
        }
        /// <summary>
        /// Interprets the value as seconds since the Unix epoch in UTC and returns a UTC DateTime.
        /// </summary>
        public static DateTime FromUnixTime(this int unixTime) {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddSeconds(unixTime);
        }
        /// <summary>
        /// Compares calendar dates in UTC, so the day boundary is UTC midnight, not local midnight.
        /// </summary>
        public static bool IsInToday(this int unixTime) {
            DateTime date = unixTime.FromUnixTime();
            DateTime now = DateTime.UtcNow;
            return now.Year == date.Year && now.Month == date.Month && now.Day == date.Day;
        }
        /// <summary>
        /// DateTime subtraction ignores Kind, so date must already be in UTC. Convert.ToInt32
        /// rounds the fractional seconds and throws OverflowException outside the int range.
        /// </summary>
        public static int ToUnixTime(this DateTime date) {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return Convert.ToInt32((date - epoch).TotalSeconds);
        }
        /// <summary>
        /// Decodes the decompressed bytes as UTF-8.
        /// </summary>
        public static string DecompressToStr(byte[] gzip, int length) {
            byte[] src = Decompress(gzip, length);
            return Encoding.UTF8.GetString(src, 0, src.Length);
        }
        /// <summary>
        /// Inflates the first length bytes of the gzip buffer. It reads in 4096-byte chunks until
        /// Read returns 0 and collects them in a growing MemoryStream.
        /// </summary>
        public static byte[] Decompress(byte[] gzip, int length) {
            Stream InStream = null;
            try {
                InStream = new GZipInputStream(new MemoryStream(gzip, 0, length));
            }catch(Exception) {
                throw;
            }
            byte[] writeData = new byte[4096];
            MemoryStream OutStream = new MemoryStream();

            int size = 0;
            do {
                try {
                    size = InStream.Read(writeData, 0, 4096);
                } catch(Exception) {
                    throw;
                }
                if (size > 0) {
                    OutStream.Write(writeData, 0, size);
                }
            } while (size > 0);
            return OutStream.ToArray();
        }
        /// <summary>
        /// Sets the layer on go and on every object in its subtree that has a UIWidget.
        /// GetComponentsInChildren skips inactive objects by default, and objects without a widget
        /// keep their layer.
        /// </summary>
        public static void SetLayerRecursively(GameObject go, int layer) {
            go.layer = layer;
            UIWidget[] ws = go.GetComponentsInChildren<UIWidget>();
            for (int i = 0; i < ws.Length; i++) {
                ws[i].gameObject.layer = (layer);
            }
        }
        /// <summary>
        /// A null or empty path, or a texture missing from Resources, clears the material. An
        /// existing material is reused, and one is created only when none is set.
        /// </summary>
        public static void SetTexture(UITexture ut, string path, bool topLeft = true, bool makePixelPerfect = true) {
            if (ut == null) {
                return;
            }
            Texture2D t = null;
            if(! string.IsNullOrEmpty(path)) {
                t = Resources.Load(path, typeof(Texture)) as Texture2D;
            }
            if (t == null) {
                ut.material = null;
                return;
            }
            if (ut.material == null) {
                Shader s = Shader.Find("Unlit/Transparent Colored");
                ut.material = new Material(s);
            }
            ut.material.mainTexture = t;
            // Runs after the texture is assigned, so the widget takes the new texture's pixel
            // size.
            if (makePixelPerfect) {
                ut.MakePixelPerfect();
            }
            if (topLeft) {
                ut.pivot = UIWidget.Pivot.TopLeft;
            }
        }
        /// <summary>
        /// Same as SetTexture but takes an already loaded texture.
        /// </summary>
        public static void SetFixedTexture(UITexture ut, Texture2D mTex, bool topLeft = true, bool makePixelPerfect = true) {
            if (ut == null) {
                return;
            }
            if (mTex == null) {
                ut.material = null;
                return;
            }
            if (ut.material == null) {
                Shader s = Shader.Find("Unlit/Transparent Colored");
                ut.material = new Material(s);
            }
            ut.material.mainTexture = mTex;
            if (makePixelPerfect) {
                ut.MakePixelPerfect();
            }
            if (topLeft) {
                ut.pivot = UIWidget.Pivot.TopLeft;
            }
        }
        /// <summary>
        /// Adds a new UIButtonMessage on every call, so binding the same button twice calls fn
        /// twice per click.
        /// </summary>
        public static void BindButtonClickEvent(GameObject btn, string fn, GameObject target) {
            UIButtonMessage msg = btn.AddComponent<UIButtonMessage>();
            msg.target = target;
            msg.functionName = fn;
            msg.trigger = UIButtonMessage.Trigger.OnClick;
        }
        /// <summary>
        /// Covers only UITexture, UISprite and UILabel widgets in the subtree, go included.
        /// </summary>
        public static void SetAlpha(GameObject go, float v) {
            UITexture[] uts = go.GetComponentsInChildren<UITexture>();
            foreach (UITexture ut in uts) {
                ut.alpha = v;
            }
            UISprite[] uss = go.GetComponentsInChildren<UISprite>();
            foreach (UISprite us in uss) {
                us.alpha = v;
            }
            UILabel[] us2 = go.GetComponentsInChildren<UILabel>();
            foreach (UILabel ut in us2) {
                ut.alpha = v;
            }
        }
        /// <summary>
        /// Fills one pooled list item from its data entry; SetListContent calls it with the item's
        /// index.
        /// </summary>
        public delegate void SetContentFunc<K, T>(int index, K item, T content);
        /// <summary>
        /// Joins with commas and no trailing separator: [1,2,3] gives "1,2,3", and an empty list
        /// gives an empty string.
        /// </summary>
        public static string IntArrayToStr(List<int> arr) {
            string s = string.Empty;
            for (int i = 0, c = arr.Count; i < c; ++i) {
                s += arr[i].ToString();
                if (i != c - 1) {
                    s += ",";
                }
            }
            return s;
        }
        /// <summary>
        /// A null label does nothing, and a null value shows as an empty string.
        /// </summary>
        public static void SetLabel(UILabel lb, object ctx) {
            if (lb != null) {
                lb.text = ctx == null ? String.Empty : ctx.ToString();
            }
        }
        /// <summary>
        /// Keeps the first n characters and appends "...": "abcdef" with 3 gives "abc...". Null and
        /// short strings are returned unchanged.
        /// </summary>
        public static string dotString(string str, int n) {
            if (str != null && str.Length > n) {
                str = str.Substring(0, n) + "...";
            }
            return str;
        }
        public static void LogRequest(IDictionary<string, string> dic) {
            if (dic.ContainsKey("action")) {
            }
            string str = string.Empty;
            foreach (KeyValuePair<string, string> kvp in dic) {
                if (kvp.Key != "action") {
                    if (!string.IsNullOrEmpty(str)) {
                        str += "&";
                    }
                    str += kvp.Key;
                    str += "=";
                    str += kvp.Value;
                }
            }
        }
        /// <summary>
        /// Applies only when the OS name contains "iphone", in any case. A major version below 5
        /// counts as old. TryParse sets i to 0 on failure, so an unparsable version also counts as
        /// old.
        /// </summary>
        public static bool IsOldIos() {
            DeviceInfo _tempInfo = KPlatform.getDeviceInfo();
            if (_tempInfo.osName.ToLower().Contains("iphone")) {
                string[] s = _tempInfo.osVersion.Split('.');
                if (s.Length > 0) {
                    int i = 5;
                    int.TryParse(s[0], out i);
                    if (i < 5) {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Random.Range with int arguments returns 1 to 99, so a card is picked in 49 of 99 cases.
        /// Otherwise the reward gets an extra item of type 1 and subtype 1.
        /// </summary>
        public static QuestRewardNewVO getQuestRewardNewVO() {
            QuestRewardNewVO vo = new QuestRewardNewVO();
            if (UnityEngine.Random.Range(1, 100) > 50) {
                GDSProxy _gdsProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
                vo.card = _gdsProxy.gds_GetDeckItemVO(39);
            } else {
                vo.extra = new RewardItemVO();
                vo.extra.type = 1;
                vo.extra.subtype = 1;
                vo.extra.fixData();
            }
            return vo;
        }
        public static string IntToString(int i) {
            return i.ToString();
        }
        /// <summary>
        /// Array.ConvertAll throws ArgumentNullException for a null array.
        /// </summary>
        public static string[] intArrayToStrArr(int[] int_array) {
            return System.Array.ConvertAll<int, string>(int_array, new System.Converter<int, string>(IntToString));
        }
        [Obsolete("由于夏令时的原因,最好别用本地时间,建议使用 ApplicationProxy.GameTime服务器时间")]
        public static long getUnixTime_UTC_NOW() {
            return (long) (DateTime.UtcNow - DateTime.Parse("1970.1.1")).TotalSeconds;
        }
        /// <summary>
        /// Unlike FromUnixTime, the epoch here has no Kind, so the result is
        /// DateTimeKind.Unspecified.
        /// </summary>
        public static DateTime fromUnixTime_UTC(this int d) {
            DateTime _minDate = DateTime.MinValue;
            DateTime epoch = new DateTime(1970, 1, 1);
            _minDate = epoch.AddSeconds(d);
            return _minDate;
        }
        /// <summary>
        /// ParseExact with the invariant culture gives an Unspecified time, which ToLocalTime
        /// treats as UTC. On a format error the local current time is used, and ToLocalTime leaves
        /// that unchanged.
        /// </summary>
        public static string UTCTimeToLocalTime(string utcTime, string informat = "d", string outformat = "d") {
            CultureInfo provider = CultureInfo.InvariantCulture;
            DateTime _result;
            try {
                _result = DateTime.ParseExact(utcTime, informat, provider);
            }catch(FormatException){
                Debug.LogError("Time format exception!" + utcTime);
                _result = DateTime.Now;
            }
            _result = _result.ToLocalTime();
            return _result.ToString(outformat);
        }
        /// <summary>
        /// Converts to local time and formats with the current culture's default pattern.
        /// </summary>
        public static string UnixTimeToString(int seconds) {
            return Utils.FromUnixTime(seconds).ToLocalTime().ToString();
        }
        /// <summary>
        /// Accepts Unicode letters, digits and underscore. An empty name passes and a null name
        /// throws.
        /// </summary>
        public static bool IsValidGuildString(string name) {
            foreach (char c in name.ToCharArray()) {
                if (c != '_' && Char.IsLetterOrDigit(c) == false) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Letters only; an empty name passes.
        /// </summary>
        public static bool IsValidGuildTitleName(string name) {
            foreach (char c in name.ToCharArray()) {
                if (Char.IsLetter(c) == false) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Days use the localized suffix and the rest is zero-padded. With a suffix "d", 90061
        /// gives "1d 01:01", or "1d 01:01:01" with seconds.
        /// </summary>
        public static string FormatDowncount(int dc, bool withSeconds = false) {
            string _d = (dc / secondsPerDay) + DataStr.getString("arena.listitem.downcount.day");
            string _h = Utils._getFormatTimeString(dc / secondsPerHour % 24);
            string _m = Utils._getFormatTimeString(dc / 60 % 60);
            string _s = Utils._getFormatTimeString(dc % 60);
            if (withSeconds) {
                return _d + " " + _h + ":" + _m + ":" + _s;
            } else {
                return _d + " " + _h + ":" + _m;
            }
        }
        /// <summary>
        /// Shows "&lt;1" only for a positive count under one day: 3000 gives "&lt;1", while 0 gives
        /// "0".
        /// </summary>
        public static string GetDays(int dc) {
            int day = (dc / secondsPerDay);
            return (day == 0 && dc > 0) ? "<1" : day.ToString();
        }
        /// <summary>
        /// Hours are not wrapped into days: 90061 gives "25:01:01".
        /// </summary>
        public static string FormatDowncountByHour(int dc) {
            string _h = Utils._getFormatTimeString(dc / secondsPerHour);
            string _m = Utils._getFormatTimeString(dc / 60 % 60);
            string _s = Utils._getFormatTimeString(dc % 60);
            return _h + ":" + _m + ":" + _s;
        }
        /// <summary>
        /// Pads only values below 10, so 5 gives "05" and 100 gives "100".
        /// </summary>
        private static string _getFormatTimeString(int t) {
            return t < 10 ? "0" + t.ToString() : t.ToString();
        }
        /// <summary>
        /// Walks up to maxLevel levels and inserts each name at the front, giving a root-first path
        /// such as "Root--&gt;Panel--&gt;Button". Deeper ancestors beyond the limit are left out.
        /// </summary>
        public static string DumpNodePath(Transform t, int maxLevel = 10) {
            int i = 0;
            List<string> l = new List<string>();
            while(t != null && i++ < maxLevel) {
                l.Insert(0, t.gameObject.name);
                t = t.parent;
            }
            return String.Join("-->", l.ToArray());
        }
        /// <summary>
        /// Hashes the UTF-8 bytes and writes them as lowercase hex, 32 characters for MD5.
        /// </summary>
        public static string GetMd5Hash(MD5 md5Hash, string input) {  
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));  
            StringBuilder sBuilder = new StringBuilder();  
            for (int i = 0; i < data.Length; i++) {  
                sBuilder.Append(data[i].ToString("x2"));  
            }  
            return sBuilder.ToString();  
        }
        /// <summary>
        /// Destroy takes effect later in the frame, so childCount and the indices stay stable
        /// during this forward loop.
        /// </summary>
        public static void clearAllChild(Transform t) {
            for (int i = 0; i < t.childCount; ++i) {
                GameObject go = t.GetChild(i).gameObject;
                if (go != null) {
                    GameObject.Destroy(go);
                }
            }
        }
        /// <summary>
        /// The parent is set after instantiating, and scale is then forced to one. Position is
        /// zeroed unless the prefab's own position is kept.
        /// </summary>
        public static T AddChild<T>(Transform parent, T prefab, bool usePrefabPosition = false) where T : MonoBehaviour {
            T child = GameObject.Instantiate(prefab) as T;
            child.transform.parent = parent;
            child.transform.localScale = new Vector3(1, 1, 1);
            if (usePrefabPosition == false) {
                child.transform.localPosition = new Vector3(0, 0, 0);
            }
            return child;
        }
        /// <summary>
        /// Grows the pooled itemList until it matches dataList, then fills and shows the first
        /// dataList.Length items and hides the rest. The pool never shrinks; e.g. 5 items and 3
        /// data entries leave 2 hidden. A null dataList hides every item.
        /// </summary>
        public static void SetListContent<K, T>(K prefab, Transform parent, List<K> itemList, T[] dataList, SetContentFunc<K,T> setContentFunc) where K: MonoBehaviour
        {
            if(dataList == null) {
                foreach(K go in itemList) {
                    go.gameObject.SetActive(false);
                }
            } else {
                while(itemList.Count < dataList.Length) {
                    itemList.Add( AddChild(parent, prefab));
                }

                for(int i = 0; i < itemList.Count; i++) {
                    if(i < dataList.Length) {
                        itemList[i].gameObject.SetActive(true);
                        setContentFunc(i,itemList[i],dataList[i]);
                    } else {
                        itemList[i].gameObject.SetActive(false);
                    }
                }

            }

        }
        /// <summary>
        /// Loads a TextAsset from Resources and deserializes its JSON with JsonFx. A missing asset
        /// leaves t null and throws.
        /// </summary>
        public static T GetLocalData<T>(string filePath) {
            TextAsset t = Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
            T value = JsonFx.Json.JsonReader.Deserialize<T>(t.text);
            return value;
        }
    }

}

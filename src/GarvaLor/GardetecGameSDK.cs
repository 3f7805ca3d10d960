/*
 * Bridges the game to a JavaScript host SDK. Each request method stores the caller's callback in a
 * field, builds a small dictionary keyed by "type", serializes it with LitJson and passes the JSON
 * to WanBa_SDKCall_JS, but only in a WebGL player. On other platforms it logs, simulates the
 * request with PlayerPrefs, or reports success directly. Replies arrive through the public *_CB
 * methods, which invoke the stored callback, after one frame for purchase, inventory and load.
 * Because each request kind keeps a single callback field, a new request before the reply replaces
 * the earlier caller's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

using GardetecGames;
using System.Runtime.InteropServices;
using LitJson;

namespace GarvaLor
{
    public enum QQChatType{
        friend = 1,
        group = 4,
        discussGroup = 5,
        hotChat = 6
    }

    public enum QQGameOrientation{
        portrait          = 0,
        landscape_homeleft = 1,
        landscape_homeright= 2
    }

    /// <summary>
    /// With [Serializable], Unity's serializer uses the field names as they are, including
    /// platfrom, so renaming a field changes the serialized key.
    /// </summary>
    [System.Serializable]
    public class QQGameStatusInfo
    {
        public int gameId;
        public int roomId;
        public string gameVersion;
        public string platfrom;

        public string openId;
        public string QQVer;
        public int isFirstPlay;
        public int networkType;
        public int src;
        public int sex;
        public string osVersion;
        public string model;
    }

    [System.Serializable]
    public class QQLeaderBoard
    {
        public QQLeaderBoardItem[] items;

        /// <summary>
        /// Appends each item's text followed by a newline, so two items give two lines each ending
        /// in '\n', and an empty array gives an empty string.
        /// </summary>
        public override string ToString ()
        {
            StringBuilder str = new StringBuilder();
            foreach (var item in items) {
                str.Append(item.ToString());
                str.Append('\n');
            }
            return str.ToString();
        }
    }

    [System.Serializable]
    public class QQLeaderBoardItem
    {
        public string name;
        public int score;
        public string iconUrl;
        public bool isUserSelf;
        public override string ToString ()
        {
            return string.Format ("name: {0}, score: {1}, url: {2}, isSelf:{3}", name, score, iconUrl, isUserSelf);
        }
    }

    [System.Serializable]
    public class QQPuraseItemList
    {
        /// do nothing , compalie with official sdk
    }

    [System.Serializable]
    public class QQShareInfo
    {
        public string summary;
        public string imageUrl;
        public string extendInfo;
    }
    [System.Serializable]
    public class QQShareCallBackData
    {
        public int ret;
        public int gameId;
        public int aioType;
        public int shareTo;
    }

    /// <summary>
    /// Deriving from MonoSingleton gives one component instance that holds the pending callbacks
    /// and can run StartCoroutine, so that component must be active for deferred replies to run.
    /// </summary>
    public class SDKManagerForWanBa : MonoSingleton<SDKManagerForWanBa>
    {
        /// <summary>
        /// One pending callback per request kind. Replies are matched only by kind, so overlapping
        /// requests of the same kind deliver to whichever callback was stored last.
        /// </summary>
        private Action<WanBaPurchaseResult> _purchaseCb = null;
        private Action<WanBaInventoryResult> _queryInventoryCb = null;

        private Action<string> loadGameDataCb = null;

        private Action<bool> saveGameDataCb = null;

        private Action<bool> createShortCutCb = null;

        #region wanba sdk
        /// <summary>
        /// "__Internal" binds to a function linked into the WebGL build, so every caller reaches it
        /// only inside an Application.platform == WebGLPlayer branch.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "WanBa_SDKCall_JS")]
        private static extern void WanBa_SDKCall_JS(string info);

        /// <summary>
        /// Yields one frame before calling act with data, so the callback runs on a later update
        /// instead of inside the method that received the reply; a null act is skipped.
        /// </summary>
        private IEnumerator coroutine<T>(Action<T> act, T data)
        {
            yield return null;
            if (act != null)
                act(data);
        }

        /// <summary>
        /// On WebGL the first run sends Register then Login, and later runs send only Login,
        /// because the ReportRegister flag persists in PlayerPrefs; clearing PlayerPrefs makes
        /// Register go out again.
        /// </summary>
        public void InitSDK()
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                if (!PlayerPrefs.HasKey("ReportRegister")) {
                    reportRegister();
                    PlayerPrefs.SetInt("ReportRegister", 1);
                }
                reportLogin();
            } else
                Debug.Log("In test mode the InitSDK does nothing. This log indicates the API is running correctly");

        }

        /// <summary>
        /// Serializes to {"type":"Register"}; reportLogin differs only in the type value.
        /// </summary>
        private void reportRegister()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("type", "Register");
            var pcmdJson = LitJson.JsonMapper.ToJson(data);
            WanBa_SDKCall_JS(pcmdJson);
        }

        private void reportLogin()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("type", "Login");
            var pcmdJson = LitJson.JsonMapper.ToJson(data);
            WanBa_SDKCall_JS(pcmdJson);
        }

        /// <summary>
        /// Sends type, purchaseId and price in one object, e.g. purchaseId 3 and price 6.0 become
        /// "purchaseId":3 and a double price.
        /// </summary>
        private void purchase2js(int purchaseId, double price)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("type", "Purchase");
            data.Add("purchaseId", purchaseId);
            data.Add("price", price);
            Debug.Log("purchase2js front");
            var pcmdJson = LitJson.JsonMapper.ToJson(data);
            Debug.Log("purchase2js back:" + pcmdJson);
            WanBa_SDKCall_JS(pcmdJson);
        }

        #region Exposed API
        /// <summary>
        /// The callback is stored before sending so a reply can find it; off WebGL it is stored but
        /// not invoked here.
        /// </summary>
        public void Purchase(int purchaseId, double price, Action<WanBaPurchaseResult> pCb)
        {
            _purchaseCb = pCb;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
                purchase2js(purchaseId, price);
            else
                Debug.Log("In test mode the Purchase does nothing. This log indicates the API is running correctly");
        }
        public void PurchaseSucc_CB(string purchaseData)
        {
            Debug.Log("PurchaseSucc_CB");
            StartCoroutine(coroutine<string>(OnPurchaseJsonWrapper, purchaseData));
        }
        /// <summary>
        /// Expects a JSON array of objects with purchaseId and num. Each value goes through
        /// ToString and int.Parse, so [{"purchaseId":3,"num":2}] yields one item with itemId 3 and
        /// itemNum 2. A missing key or a non-integer value throws before the callback runs.
        /// IsPurchaseSucc is set true even for an empty array.
        /// </summary>
        private void OnPurchaseJsonWrapper(string callbackJson)
        {
            JsonData root = JsonMapper.ToObject(callbackJson);
            WanBaPurchaseResult pr = new WanBaPurchaseResult();
            pr.PurchaseItems = new List<WanBaPurchaseItem>();
            pr.IsPurchaseSucc = true;
            for (int i = 0; i < root.Count; i++) {
                JsonData iData = root[i];
                int purchaseId = int.Parse(iData["purchaseId"].ToString());
                int num = int.Parse(iData["num"].ToString());
                WanBaPurchaseItem pItem = new WanBaPurchaseItem();
                pItem.itemId = purchaseId;
                pItem.itemNum = num;
                pr.PurchaseItems.Add(pItem);
            }
            if (_purchaseCb != null) {
                _purchaseCb(pr);
            }

        }
        /// <summary>
        /// The argument is ignored and the callback is invoked at once, not deferred. PurchaseItems
        /// is null here, so callers must test IsPurchaseSucc before reading the list.
        /// </summary>
        public void PurchaseFail_CB(string s)
        {
            Debug.Log("PurchaseFail_CB");
            WanBaPurchaseResult pr = new WanBaPurchaseResult();
            pr.IsPurchaseSucc = false;
            pr.PurchaseItems = null;
            if (_purchaseCb != null) {
                _purchaseCb(pr);
            }
        }

        private void queryInventory2js()
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("type", "QueryInventory");
            var pcmdJson = LitJson.JsonMapper.ToJson(data);
            WanBa_SDKCall_JS(pcmdJson);
        }
        /// <summary>
        /// Same pattern as Purchase: store the callback, then send QueryInventory only on WebGL.
        /// </summary>
        public void QueryInventory(Action<WanBaInventoryResult> qCb)
        {
            _queryInventoryCb = qCb;
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                queryInventory2js();
            }
            else
                Debug.Log("In test mode the QueryInventory does nothing. This log indicates the API is running correctly");
        }
        public void QueryInventory_CB(string purchaseData)
        {
            Debug.Log("QueryInventory_CB");
            StartCoroutine(coroutine<string>(OnQueryInventoryJsonWrapper, purchaseData));
        }
        /// <summary>
        /// Uses the same array format as purchase replies. The result has no success flag, so an
        /// empty array simply means an empty list.
        /// </summary>
        private void OnQueryInventoryJsonWrapper(string callbackJson)
        {
            JsonData root = JsonMapper.ToObject(callbackJson);
            WanBaInventoryResult pr = new WanBaInventoryResult();
            pr.PurchaseItems = new List<WanBaPurchaseItem>();
            for (int i = 0; i < root.Count; i++) {
                JsonData iData = root[i];
                int purchaseId = int.Parse(iData["purchaseId"].ToString());
                int num = int.Parse(iData["num"].ToString());
                WanBaPurchaseItem pItem = new WanBaPurchaseItem();
                pItem.itemId = purchaseId;
                pItem.itemNum = num;
                pr.PurchaseItems.Add(pItem);
            }
            if (_queryInventoryCb != null) {
                _queryInventoryCb(pr);
            }

        }

        #region 游戏数据读取
        /// <summary>
        /// 读取数据库中的数据
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void LoadGameData(Action<string> callback)
        {
            // Off WebGL, moniData stands in for the download by reading PlayerPrefs after a delay.
            loadGameDataCb = callback;
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("type", "DownloadData");
                var pcmdJson = LitJson.JsonMapper.ToJson(data);
                WanBa_SDKCall_JS(pcmdJson);
            } else {
                StartCoroutine(moniData());
            }


        }
        /// <summary>
        /// qq平台内部单机版
        /// </summary>
        /// <returns>The data.</returns>
        IEnumerator moniData()
        {
            // After one second of scaled time, delivers the string saved under "gamedata" by
            // SaveGameData's non-WebGL branch, or "" if nothing was saved. With Time.timeScale at
            // 0 the wait does not finish.
            Debug.Log("moniData enter");
            yield return new WaitForSeconds(1f);
            if (PlayerPrefs.HasKey("gamedata")) {
                Debug.Log("moniData HasKey");
                string gamedata = PlayerPrefs.GetString("gamedata");
                if (loadGameDataCb != null) {
                    loadGameDataCb(gamedata);
                }
            } else {
                Debug.Log("moniData NotHasKey");

                if (loadGameDataCb != null) {
                    loadGameDataCb("");
                }
            }
        }
        /// <summary>
        /// Forwards the raw string unchanged after one frame; no JSON parsing happens on this path.
        /// </summary>
        public void LoadGameData_CB(string data)
        {
            StartCoroutine(coroutine<string>(OnLoadGameDataJsonWrapper, data));
        }
        private void OnLoadGameDataJsonWrapper(string callbackJson)
        {
            if (loadGameDataCb != null) {
                loadGameDataCb(callbackJson);
            }
        }
        #endregion

        #region SaveGameData
        /// <summary>
        /// 向数据库存储数据        
        /// </summary>
        /// <param name="gamedataJson">Gamedata.</param>
        /// <param name="callback">Cb.</param>
        public void SaveGameData(string gamedataJson, Action<bool> callback)
        {
            // gamedataJson is stored as a string field, so its JSON text is escaped inside the
            // outer JSON sent to the host. Off WebGL it writes PlayerPrefs and calls
            // SaveGameData_CB(1) directly, so the callback runs before this method returns.
            Debug.Log("SaveGameData");
            saveGameDataCb = callback;
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("type", "UploadData");
                data.Add("gameData", gamedataJson);

                var pcmdJson = LitJson.JsonMapper.ToJson(data);
                WanBa_SDKCall_JS(pcmdJson);
            } else {
                PlayerPrefs.SetString("gamedata", gamedataJson);
                SaveGameData_CB(1);
            }


        }

        /// <summary>
        /// Only 1 maps to true; any other value, such as 0 or -1, maps to false. With no stored
        /// callback the result is dropped.
        /// </summary>
        public void SaveGameData_CB(int result)
        {

            if (saveGameDataCb != null) {
                if (result == 1) {
                    saveGameDataCb(true);
                } else {
                    saveGameDataCb(false);
                }
            }
        }
        #endregion

        #region createShort
        /// <summary>
        /// Creates the short cut.
        /// </summary>
        /// <param name="cb">Cb.</param>
        public void CreateShortCut(Action<bool> cb)
        {
            // Off WebGL the shortcut step is skipped and CreateShortCut_CB(1) reports true
            // immediately.
            createShortCutCb = cb;
            if (Application.platform == RuntimePlatform.WebGLPlayer) {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("type", "CreateShortCut");
                var pcmdJson = LitJson.JsonMapper.ToJson(data);
                WanBa_SDKCall_JS(pcmdJson);
            } else {
                CreateShortCut_CB(1);
            }

        }

        /// <summary>
        /// Uses the same mapping as SaveGameData_CB: 1 gives true, anything else gives false.
        /// </summary>
        public void CreateShortCut_CB(int result)
        {
            if (result == 1) {
                if (createShortCutCb != null) {
                    createShortCutCb(true);
                }
            } else {
                if (createShortCutCb != null) {
                    createShortCutCb(false);
                }
            }
        }
        #endregion

        #endregion
        #endregion
    }

    /// <summary>
    /// PurchaseItems is a new list when IsPurchaseSucc is true and null when it is false.
    /// </summary>
    public class WanBaPurchaseResult
    {
        public List<WanBaPurchaseItem> PurchaseItems;
        public bool IsPurchaseSucc;
    }

    public class WanBaPurchaseItem
    {
        public int itemId;
        public int itemNum;
    }

    public class WanBaInventoryResult
    {
        public List<WanBaPurchaseItem> PurchaseItems;
    }

    #region 游戏内结算时提交分数、获取排行榜
    /// <summary>
    /// Same layout and ToString output as QQLeaderBoard, one line per item.
    /// </summary>
    [System.Serializable]
    public class FBLeaderBoard
    {
        public FBLeaderBoardItem[] items;

        public override string ToString ()
        {
            StringBuilder str = new StringBuilder();
            foreach (var item in items) {
                str.Append(item.ToString());
                str.Append('\n');
            }
            return str.ToString();
        }
    }

    [System.Serializable]
    public class FBLeaderBoardItem
    {
        public string name;
        public int score;
        public string iconUrl;
        public bool isUserSelf;
        public override string ToString ()
        {
            return string.Format ("name: {0}, score: {1}, url: {2}, isSelf:{3}", name, score, iconUrl, isUserSelf);
        }
    }

    #endregion
}

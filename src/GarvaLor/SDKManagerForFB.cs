/*
 * Bridges the game to a Facebook-style web platform for saved data, rewarded and interstitial ads,
 * invites, sharing, switching games and leaderboards. In WebGL builds each request goes to a
 * native function imported from "__Internal", and the result comes back later through a public
 * method ending in _cb or _CB, which calls a callback stored in a field by the request. In other
 * builds the same requests are answered right away, mostly with success, or stored in PlayerPrefs,
 * so the game can run without the platform. Ad state lives in two flags that a load sets and a
 * show consumes, and every finished show starts a new load.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Reflection;
using System.Linq;

namespace GarvaLor
{
    /// <summary>
    /// Single shared instance; request methods store one pending callback per feature, so a second
    /// request before the first result replaces the first callback.
    /// </summary>
    public class SDKManagerForFB : MonoSingleton<SDKManagerForFB>
    {
        /// <summary>
        /// Maps an api name from a JSON callback to a delegate; OnCallBackJsonWrapper finds its
        /// Invoke method by reflection.
        /// </summary>
        Dictionary<string, object> _CommonCallBackMaps = new Dictionary<string, object>();

        /// <summary>
        /// True only between a successful load and the next show; showRVAD refuses to play while it
        /// is false.
        /// </summary>
        bool isHaveRVAD =false;
        bool isHaveInterstitial = false;
        private Action<bool> _playVidCB;
        private Action<bool> _playIntCB;
        private Action<bool> _loadIntCB;
        private Action<bool> _loadVidCB;

        /// <summary>
        /// Set by LoadGameData and kept afterwards, so each later data result reaches the most
        /// recent caller.
        /// </summary>
        private Action<int, string> onFBLoadGameDataCB = null;

        /// <summary>
        /// Stays 0 until FB_CheckSupportedAds gets a result.
        /// </summary>
        private int AdsMode = 0;
        /// <summary>
        /// Becomes 1 on the first check and is never reset, so the ad mode is checked at most once
        /// per instance.
        /// </summary>
        private int hasCheckAdsMode = 0;
        private Action<int> isSupportedAds_cb = null;
        private Action<bool> inviteCallback = null;
        private Action<bool> shareCallback = null;
        private Action<bool> FB_SwitchGameCallback = null;
        private Action<FBLeaderBoard> requestLeaderBoardCallback = null;
        private Action<bool> setLeaderBoardCallback = null;

#region FBJS Extern
        /// <summary>
        /// Each import below is reached only inside a WebGLPlayer platform check.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void FB_Invite();

        [DllImport("__Internal")]
        private static extern void FB_SwitchGame(string gameID);

        [DllImport("__Internal")]
        private static extern int FB_IsSupportedAds();

        [DllImport("__Internal")]
        private static extern void FB_SetDataAsync(string jsonStr);

        [DllImport("__Internal")]
        private static extern void FB_GetDataAsync(string jsonStr);


        [DllImport("__Internal")]
        private static extern void FB_RequestInterstitial();

        [DllImport("__Internal")]
        private static extern void FB_ShowInterstitial();

        [DllImport("__Internal")]
        private static extern void FB_RequestRewardedvid();

        [DllImport("__Internal")]
        private static extern void FB_ShowRewardedvid();

        [DllImport("__Internal")]
        private static extern void FB_CallFriendsLeaderBoard();

        [DllImport("__Internal")]
        private static extern void FB_SetLeaderBoardScore(int score);

        [DllImport("__Internal")]
        private static extern void FB_CreateShortcutAsync();

        [DllImport("__Internal")]
        private static extern void FB_ShareWithPic(string text);

        [DllImport("__Internal")]
        private static extern void FB_GetLeaderBoard(string LBname);

        [DllImport("__Internal")]
        private static extern void FB_SetLeaderBoardScoreExtra(string LBname, int score, string extraData);

        #endregion

        public bool getIsHaveInterstitial()
        {
            return this.isHaveInterstitial;
        }

        public bool getIsHaveRVAD()
        {
            return this.isHaveRVAD;
        }

        /// <summary>
        /// Waits one frame and then calls act, so the callback runs from the coroutine after the
        /// caller has already returned.
        /// </summary>
        IEnumerator coroutine<T>(Action<T> act, T data)
        {
            yield return null;

            if (act != null)
                act(data);
        }

        IEnumerator coroutine_2param<T, W>(Action<T, W> act, T data, W data1)
        {
            yield return null;

            if (act != null)
                act(data, data1);
        }
        #region API ACTIONS DEFINED IN PLUGIN

        /// <summary>
        /// The handler runs on the next frame through coroutine; callbakJson must be a JSON object
        /// whose first member is "api".
        /// </summary>
        public void CallBackFromJS(string callbakJson)
        {
            StartCoroutine(coroutine<string>(OnCallBackJsonWrapper, callbakJson));
        }

        void OnCallBackJsonWrapper(string callbackJson)
        {
            // LitJson keeps object members in order, so json[i] below is the i-th value, and index
            // 0 holds the api name.
            JsonData json = JsonMapper.ToObject(callbackJson);

            string api = (string)json["api"];
            if (api != null)
            {
                if (_CommonCallBackMaps.ContainsKey(api))
                {
                    object callback = _CommonCallBackMaps[api];
                    Type t = callback.GetType();
                    MethodInfo invokeInfo = t.GetMethod("Invoke");

                    if (invokeInfo != null)
                    {
                        ParameterInfo[] infos = invokeInfo.GetParameters();
                        List<object> parameters = new List<object>();

                        // WARN: 0 is the api name
                        for (int i = 1; i < json.Count && i < infos.Length + 1; ++i)
                        {
                            // Parameters are filled by position, not by key; the loop stops at the
                            // shorter of the JSON values and the delegate parameters. Example:
                            // {"api":"x","ok":1,"msg":"hi"} with an Action<bool,string> gives
                            // (true, "hi").
                            Type type = infos[i - 1].ParameterType;
                            // JSON ints become int, bool (only 1 is true) or enum values and JSON
                            // strings become string; any other pairing throws and nothing is
                            // invoked.
                            if (json[i].IsInt && type == typeof(int))
                                parameters.Add(int.Parse(json[i].ToString()));
                            else if (json[i].IsInt && type == typeof(bool))
                                parameters.Add(int.Parse(json[i].ToString()) == 1);
                            else if (json[i].IsInt && type.IsEnum)
                                parameters.Add(Enum.ToObject(type, int.Parse(json[i].ToString())));
                            else if (json[i].IsString && type == typeof(string))
                            {
                                parameters.Add(json[i].ToString());
                            }
                            else
                                throw new Exception("Invalid parameter type from json");
                        }

                        invokeInfo.Invoke(callback, parameters.ToArray());
                    }
                    else
                    {
                        Debug.Log("Invalid Call back Type:" + t.Name);
                    }
                }
                else
                {
                    Debug.Log("Call back for API " + api + " was not defined");
                }
            }
            else
            {
                Debug.Log("Call back json did not specify api");
            }
        }

        #endregion
        //SaveGame
        public void SaveGameData(int maxscore, string gameDataJson)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // Doubled braces are literal braces in string.Format, and gameDataJson is inserted
                // unquoted, so it must itself be valid JSON. Example: maxscore 120 with "[1,2]"
                // sends {"maxScore":120, "modeDatas":[1,2]}.
                FB_SetDataAsync(string.Format("{{\"maxScore\":{0}, \"modeDatas\":{1}}}", maxscore, gameDataJson));
            }
            else
            {
                // Outside WebGL the two values go into separate PlayerPrefs keys, which
                // LoadGameData reads back.
                PlayerPrefs.SetString("gamedata", gameDataJson);
                PlayerPrefs.SetInt("maxscore", maxscore);
            }
        }

        public void LoadGameData(Action<int, string> callback)
        {
            this.onFBLoadGameDataCB = callback;

            if (UnityEngine.Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // The result comes back later through FB_GetDataAsync_CB, which uses
                // onFBLoadGameDataCB.
                FB_GetDataAsync("");
            }
            else
            {
                int maxscore = 0;
                string gamedata = "";
                // The score is read only when saved data exists; otherwise the caller gets (0,
                // "").
                if (PlayerPrefs.HasKey("gamedata"))
                {
                    gamedata = PlayerPrefs.GetString("gamedata");
                    maxscore = PlayerPrefs.GetInt("maxscore");
                }

                if (this.onFBLoadGameDataCB != null)
                {
                    this.onFBLoadGameDataCB(maxscore, gamedata);
                }

            }
        }

        public void FB_SetDataAsync_CB(int ret)
        {

        }
       
        public int FB_GetAdsMode()
        {
            return AdsMode;
        }


        void IsSupportAd_cb(int ret)
        {
            if (this.isSupportedAds_cb != null)
                this.isSupportedAds_cb(ret);
        }

        /// <summary>
        /// Stores cb and marks the check done before asking; outside WebGL it reports 1 at once.
        /// </summary>
        void FB_CheckSupportedAds(Action<int> cb)
        {
            if (hasCheckAdsMode > 0)
                return;

            // 1: instant ads, 0: normal ads 
            this.isSupportedAds_cb = cb;
            hasCheckAdsMode = 1;
            if (UnityEngine.Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // The int this returns is not used; AdsMode changes only when IsSupportAd_cb runs.
                FB_IsSupportedAds();
            }
            else
            {
                IsSupportAd_cb(1);
            }
        }

        public void FB_GetDataAsync_CB(string gamedata)
        {
            StartCoroutine(coroutine<string>(OnLoadGameDataJsonWrapper, gamedata));
        }

        /// <summary>
        /// Runs a frame after FB_GetDataAsync_CB through coroutine.
        /// </summary>
        void OnLoadGameDataJsonWrapper(string callbackJson)
        {
            JsonData jd = JsonMapper.ToObject(callbackJson);

            // If either key is missing, the data is treated as never saved and the caller gets (0,
            // "").
            if (!jd.Keys.Contains("maxScore") || !jd.Keys.Contains("modeDatas"))
            {
                Debug.Log("the first ,no gamedata");
                onFBLoadGameDataCB(0, "");
                return;
            }

            JsonData maxScore = jd["maxScore"];
            JsonData gameData = jd["modeDatas"];
            if (maxScore != null && gameData != null)
            {
                Debug.Log("not first,have gamedata");
                if (this.onFBLoadGameDataCB != null)
                {
                    // maxScore must be a JSON int for this cast; modeDatas is written back out as
                    // JSON text, so the caller gets the same structure SaveGameData sent.
                    this.onFBLoadGameDataCB((int)maxScore, gameData.ToJson());
                }
            }
        }

        #region Ads

        public void requestIntAD()
        {
            loadInterstitialAD((bool r) => { if (r) { isHaveInterstitial = true; } else { isHaveInterstitial = false; }; });
        }

        void loadInterstitialAD(Action<bool> cb)
        {
            // Cleared first so no interstitial can be shown until this load reports success.
            this.isHaveInterstitial = false;
            this._loadIntCB = cb;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                FB_RequestInterstitial();
            }
            else
            {
                // Outside WebGL the load succeeds at once, so isHaveInterstitial is already true
                // when this method returns.
                loadedInterstitial_cb(1);
                Debug.Log("loadInterstitialAD is called in C#");
            }
        }

        public void requestRVad()
        {
            // Only the first call reaches the platform, because FB_CheckSupportedAds returns early
            // after that.
            FB_CheckSupportedAds((int ret) => { AdsMode = ret; });   //读取当前手机的广告显示是否瞬间广告
            loadRewardedvid((bool r) => { if (r) { isHaveRVAD = true; } else { isHaveRVAD = false; } });
        }

        void loadRewardedvid(Action<bool> cb)
        {
            // Cleared first so showRVAD refuses until this load reports success.
            this.isHaveRVAD = false;
            this._loadVidCB = cb;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                FB_RequestRewardedvid();
            }
            else
            {
                loadedRewardedvid_cb(1);
                Debug.Log("loadRewardedvid is called in C#");
            }
        }

        public void ShowRewardedVid_cb(int num)
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                Debug.Log("ShowRewardedVid_cb is called in C#");
            }

            // Only 1 counts as a finished video; any other value reports false.
            if (num == 1)
            {
                if (_playVidCB != null)
                    _playVidCB(true);
                
            }
            else
            {
                if (_playVidCB != null)
                    _playVidCB(false);
            }
            // Starts the next load at once; this clears isHaveRVAD until that load succeeds, so
            // two shows in a row need two loads.
            requestRVad();
        }

        public void showIntersAd_cb(int num)
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                Debug.Log("showIntersAd_cb is called in C#");
            }

            if (num == 1)
            {
                if (_playIntCB != null)
                    _playIntCB(true);

            }
            else
            {
                if (_playIntCB != null)
                    _playIntCB(false);
            }
            // Starts the next interstitial load at once, which clears isHaveInterstitial until
            // that load succeeds.
            requestIntAD();
        }

        public void loadedRewardedvid_cb(int num)
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                Debug.Log("loadedRewardedvid_cb is called in C#");
            }

            // Calls _loadVidCB without a null check, so this must follow loadRewardedvid, which
            // sets it.
            if (num == 1)
            {
                isHaveRVAD = true;
                _loadVidCB(true);
            }
            else
            {
                isHaveRVAD = false;
                _loadVidCB(false);
            }
        }

        public void loadedInterstitial_cb(int num)
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                Debug.Log("loadedInterstitial_cb is called in C#");
            }

            // Calls _loadIntCB without a null check, so this must follow loadInterstitialAD, which
            // sets it.
            if (num == 1)
            {
                isHaveInterstitial = true;
                _loadIntCB(true);
            }
            else
            {
                isHaveInterstitial = false;
                _loadIntCB(false);
            }
        }

        /// <summary>
        /// The wrapper lets callback be null; when no video is loaded, showRVAD returns and
        /// callback is never called.
        /// </summary>
        public void FBShowRVAD(Action<bool> callback = null)
        {
            Debug.Log("FBShowRVAD is called in C#. TestClick.");
            showRVAD((bool r) => {
                if (callback != null)
                    callback(r);
            });
        }

        public void FBShowIntAD(Action<bool> callback = null)
        {
            Debug.Log("FBShowIntAD is called in C#. TestClick.");
            showInterstitialAD((bool r) => {
                if (callback != null)
                    callback(r);
            });
        }

        void showRVAD(Action<bool> cb)
        {
            // Returns without calling cb, so the caller gets no answer at all when nothing is
            // loaded.
            if (!this.isHaveRVAD)
                return;

            this._playVidCB = cb;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                FB_ShowRewardedvid();
                
            }
            else
            {
                // Outside WebGL the show succeeds at once, which also starts the next load through
                // requestRVad.
                ShowRewardedVid_cb(1);
                Debug.Log("FB_ShowRewardedvid is called in C#.");
            }
        }

        void showInterstitialAD(Action<bool> cb)
        {
            // Returns without calling cb when no interstitial is loaded.
            if (!this.isHaveInterstitial)
                return;

            _playIntCB = cb;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                FB_ShowInterstitial();
                
            }
            else
            {
                showIntersAd_cb(1);
                Debug.Log("showInterstitialAD is called in C#.");
            }
        }

        #endregion

        #region invite
        
        public void FBInvite(Action <bool>callback = null)
        {
            this.inviteCallback = callback;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {

                Debug.Log("--------FBInvite---in CS----");
                FB_Invite();
            }
            else
                {
                    // Outside WebGL the invite always succeeds and the callback runs before this
                    // method returns.
                    invite_cb(1);
                Debug.Log("FB_Invite is called in C#.");

            }
        }


        public void ShareWithFriends(string text, Action<bool> callback = null)
        {
            this.shareCallback = callback;
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {

                Debug.Log("--------FB_ShareWithPic---in CS----");
                FB_ShareWithPic(text);
            }
            else
            {
                // Outside WebGL sharing always succeeds at once.
                FB_Share_cb(1);
                Debug.Log("ShareWithFriends is called in C#.");

            }
        }

        public void CreateShortcutAsync()
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {

                Debug.Log("--------CreateShortcutAsync---in CS----");
                FB_CreateShortcutAsync();
            }
            else
            {
                Debug.Log("CreateShortcutAsync is called in C#.");

            }

        }


        /// <summary>
        /// Each share callback is cleared after one use, so any later result for the same share is
        /// ignored.
        /// </summary>
        public void FB_Share_cb(int num)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (num == 1)
                {
                    if (this.shareCallback != null)
                    {
                        this.shareCallback(true);
                        this.shareCallback = null;
                    }
                }
                else
                {
                    if (this.shareCallback != null)
                    {
                        this.shareCallback(false);
                        this.shareCallback = null;
                    }
                }
            }
            else
            {
                // Outside WebGL num is ignored and the result is always true.
                if (this.shareCallback != null)
                {
                    this.shareCallback(true);
                    this.shareCallback = null;
                    Debug.Log("FB_Share_cb is called in C#.");
                }
             
            }
        }

        public void invite_cb(int num)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (num == 1)
                {
                    if (this.inviteCallback != null)
                    {
                        Debug.Log("inviteCallback?");
                        this.inviteCallback(true);
                        this.inviteCallback = null;
                    }
                }
                else
                {
                    if (this.inviteCallback != null)
                    {
                        Debug.Log("inviteCallback?");
                        this.inviteCallback(false);
                        this.inviteCallback = null;
                    }
                }
            }
            else
            {
                Debug.Log("invite_cb is called in C#.");
                if (this.inviteCallback != null)
                {
                    // Unlike FB_Share_cb, outside WebGL the result still follows num.
                    this.inviteCallback(num == 1);
                    this.inviteCallback = null;
                }
            }
        }
        #endregion

        #region SwitchCurrentGame
        public void SwitchGame(string gameID = "", Action<bool> callback=null)
        {
            // An empty id returns at once and callback is never called.
            if (string.IsNullOrEmpty(gameID)  )
                return;

            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                FB_SwitchGameCallback = callback;
                Debug.Log("--------FB_SwitchGame---in CS----");
                FB_SwitchGame(gameID);
            }
            else
            {
                // Outside WebGL the callback is neither stored nor called.
                Debug.Log("SwitchGame is called in C#.");
            }

        }

        public void FB_SwitchGame_CB(int num)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (num == 1)
                {
                    if (FB_SwitchGameCallback != null)
                    {
                        FB_SwitchGameCallback(true);
                        FB_SwitchGameCallback = null;
                    }
                }
                else
                {
                    if (FB_SwitchGameCallback != null)
                    {
                        FB_SwitchGameCallback(false);
                        FB_SwitchGameCallback = null;
                    }
                }
            }
            else
            {
                // Outside WebGL no callback is stored, so there is nothing to call.
                Debug.Log("FB_SwitchGame_CB is called in C#.");
            }
        }
        #endregion

        #region LeaderBoard
        public void requestLeaderboard(Action<FBLeaderBoard> callback)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                this.requestLeaderBoardCallback = callback;
                FB_CallFriendsLeaderBoard();
            }
            else
            {
                // Outside WebGL the caller gets the built-in sample below at once.
                if (callback != null)
                    callback(JsonUtility.FromJson<FBLeaderBoard>(TestLeaderBoardData));
            }
        }

        /// <summary>
        /// Sample board with two entries, both scoring 90, the first marked as the current user.
        /// </summary>
        const string TestLeaderBoardData = "{\"items\":[{\"name\":\"PlayerOne\",\"score\":90,\"iconUrl\":\"https://gss0.baidu.com/94o3dSag_xI4khGko9WTAnF6hhy/zhidao/pic/item/b812c8fcc3cec3fd84e2d8d4df88d43f869427b6.jpg\",\"isUserSelf\":true},{\"name\":\"PlayerTwo\",\"score\":90,\"iconUrl\":\"https://gss0.baidu.com/94o3dSag_xI4khGko9WTAnF6hhy/zhidao/pic/item/b812c8fcc3cec3fd84e2d8d4df88d43f869427b6.jpg\",\"isUserSelf\":false}]}";

        public void FB_LeaderBoard_cb(string data)
        {
            // Results are dropped when no request is waiting or data is null; parsing is put off a
            // frame through coroutine.
            if (this.requestLeaderBoardCallback != null && data != null)
                StartCoroutine(coroutine<string>(GetLeaderBoardWrapper, data));
        }

        void GetLeaderBoardWrapper(string data)
        {
            FBLeaderBoard leaderboard = JsonUtility.FromJson<FBLeaderBoard>(data);
            // The callback is not cleared, so every later leaderboard result also reaches it.
            this.requestLeaderBoardCallback(leaderboard);
        }

        public void SetLeaderBoardScore(int score, System.Action<bool> callback=null)
        {
            this.setLeaderBoardCallback = callback;
           
            if (UnityEngine.Application.platform == RuntimePlatform.WebGLPlayer)
            {
                FB_SetLeaderBoardScore(score);
            }
            else
            {
                // Outside WebGL the score is not stored anywhere and success is reported at once.
                FB_SetLeaderBoardScore_cb(1);
                UnityEngine.Debug.Log("SetLeaderBoardScore is called in C#.");
            }
            
        }

        public void FB_SetLeaderBoardScore_cb(int ret)
        {
            // With no callback stored, the result is ignored.
            if (this.setLeaderBoardCallback == null)
                return;

            if (UnityEngine.Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (ret == 1)
                    this.setLeaderBoardCallback(true);
                else
                    this.setLeaderBoardCallback(false);
            }
            else
            {
                this.setLeaderBoardCallback(true);
                UnityEngine.Debug.Log("setLeaderBoardCallback is called in C#.");
            }
            // Cleared after one use, so a second result for the same score is ignored.
            this.setLeaderBoardCallback = null;
        }
        #endregion
    }
}

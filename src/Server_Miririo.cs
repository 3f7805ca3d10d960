/*
 * Downloads remote JSON configuration for the current build version and channel, then caches the
 * values in PlayerPrefs, in static fields and in image files under the app's persistent data path.
 * Update waits until IsServerGoing is set and the plugin values and channel are non-empty, then
 * starts LoadXml, which runs its coroutines one after another: version check, local settings,
 * images, SDK settings, channel settings, player prefs and server time. Later steps depend on
 * ReloadresouceNeed and GameLocalSetting, which LoadLocalAccess sets. Progress and failures are
 * reported through the static ServerProgress, LoadFailed, LoadFailedNumber and LoadFailedWord
 * fields. The ad table load (LoadShowController) and the gift code check (Gift_GetPid) are started
 * separately by callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using System.IO;
using SimpleJSON;

public class Server_Miririo : MonoBehaviour
{
    //Instance
    private static Server_Miririo sInstance;
    /// <summary>
    /// Lazily finds a Server_Miririo in the loaded scene on first access and caches it in
    /// sInstance. If none exists, FindObjectOfType returns null, so the lookup repeats on the next
    /// access.
    /// </summary>
    public static Server_Miririo Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<Server_Miririo>();
            }
            return sInstance;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        // IsServerGoing is cleared before LoadXml starts, so one request to start runs the load
        // once. Until all three strings are non-empty, this check repeats every frame and nothing
        // starts.
        if (IsServerGoing && Plugin_Miririo.SaveAppMD5 != string.Empty && CurrentChannel != string.Empty && Plugin_Miririo.SimKey != string.Empty)
        {
            IsServerGoing = false;
            StartCoroutine(LoadXml());
        }
    }

    private IEnumerator DownLoadImShow()
    {
        yield return null;
    }

    public void StartLoadShowController()
    {
        // isLoadedShowController becomes true only after the download succeeds and the channel
        // entry has data. Calls made before then, or after a failed load, start another download.
        if (!isLoadedShowController)
        {
            StartCoroutine(LoadShowController());
        }
    }

    /// <summary>
    /// 加载广告表
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadShowController()
    {

        // Ad table location, built from the serverlocal base address. It holds one JSON object per
        // channel code.
        string web = serverlocal + "/ShowController.json";

        WWW w = new WWW(web);
        string pathPre = string.Empty;
        // savePath starts with a slash, so pathPre + savePath forms a full file path inside
        // persistent storage.
        pathPre = Application.persistentDataPath;

        yield return w;

        //过程一：下载完毕
        //过程二：下载无错误发生，则进行解析
        if (w.isDone && w.error == null)
        {
            JSONNode N = JSONNode.Parse(w.text);
            // The fields below are filled only when the current channel has a non-empty entry.
            // Each is stored under its key name plus the channel code; for channel "abc", SDKRate
            // is saved as "SDKRateabc".
            if (N[CurrentChannel].Count != 0)
            {
                isLoadedShowController = true;

                //赋值
                SDKRate = N[CurrentChannel]["SDKRate"];
                // ToString keeps the whole node as JSON text, so nested settings survive intact;
                // the other fields use SimpleJSON's string conversion.
                ADShowSetting = N[CurrentChannel]["SDKShowTypeSetting"].ToString();
                SDKWeek = N[CurrentChannel]["SDKWeek"];
                SDKTimeSetting = N[CurrentChannel]["SDKTimeSetting"].ToString();
                SDKLocalRate = N[CurrentChannel]["SDKLocalRate"];
                SDKImShow = N[CurrentChannel]["ImShow"];
                textUrl = N[CurrentChannel]["textURL"];
                downLoadUrl = N[CurrentChannel]["downLoadUrl"];
                otherADName = N[CurrentChannel]["otherAD"];
                //写入
                yield return StartCoroutine(SavePlayerPrefs("SDKRate" + CurrentChannel, SDKRate));
                yield return StartCoroutine(SavePlayerPrefs("SDKShowTypeSetting" + CurrentChannel, ADShowSetting));
                yield return StartCoroutine(SavePlayerPrefs("otherAD" + CurrentChannel, otherADName));
                yield return StartCoroutine(SavePlayerPrefs("SDKWeek" + CurrentChannel, SDKWeek));

                yield return StartCoroutine(SavePlayerPrefs("SDKTimeSetting" + CurrentChannel, SDKTimeSetting));
                yield return StartCoroutine(SavePlayerPrefs("SDKLocalRate" + CurrentChannel, SDKLocalRate));
                yield return StartCoroutine(SavePlayerPrefs("textURL" + CurrentChannel, textUrl));
                yield return StartCoroutine(SavePlayerPrefs("downLoadUrl" + CurrentChannel, downLoadUrl));
            }
            // 接收到的值为准
            //否则接收就设置
            if (SDKImShow != string.Empty && (PlayerPrefs.GetString("ImShow" + CurrentChannel) != SDKImShow || !File.Exists(pathPre + savePath)))
            {
                UnityEngine.Debug.Log("[imshow]download new pic" + pathPre + savePath);
                // The isPicDown flag is read from the version node of this same ad table, not from
                // the channel node.
                PlayerPrefs.SetString("ImLocalPic", N[Version]["isPicDown"].Value);
                // 远端链接 图片
                WWW textureW = new WWW(textUrl);
                yield return textureW;
                // On a failed download nothing is written, and texture2D keeps its previous value.
                if (textureW.error == null)
                {
                    texture2D = textureW.texture;
                    if (File.Exists(pathPre + savePath))
                    {
                        File.Delete(pathPre + savePath);
                    }
                    using (FileStream fs = File.Create(pathPre + savePath))
                    {
                        // The raw downloaded bytes are written as received, unlike LoadPNG, which
                        // re-encodes to PNG.
                        fs.Write(textureW.bytes, 0, textureW.bytes.Length);
                    }

                }

            }
            else if (File.Exists(pathPre + savePath))
            {
                // Times the load of the cached image file; the result is only used for the log
                // line below.
                Stopwatch sw = new Stopwatch();//引用stopwatch
                sw.Start();//开始计时

                WWW webFile = new WWW(pathPre + savePath);
                yield return webFile;
                if (webFile.isDone && webFile.error == null)
                {
                    texture2D = webFile.texture;
                }
                else
                {
                    UnityEngine.Debug.Log("[Imshow]file err:" + webFile.error);
                }

                sw.Stop();//计时结束
                UnityEngine.Debug.Log("[imshow]time" + sw.Elapsed.TotalSeconds);
            }
            // ImShow is saved after the image step whether or not the image download succeeded. A
            // later run then downloads again only if the value changes or the file is missing.
            yield return StartCoroutine(SavePlayerPrefs("ImShow" + CurrentChannel, SDKImShow));
        }
        else
        {
            // Leaving the flag false lets a later StartLoadShowController call retry.
            isLoadedShowController = false;
            UnityEngine.Debug.Log("LoadShowController failed!" + w.error);
        }

    }
    /// <summary>
    /// 整体加载
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadXml()
    {
        // In offline mode no server file is requested, and the loader only marks itself offline.
        if (!OffLineMode)
        {
            IsOnline = true;
            LoadFailed = false;
            //查询是否需要更新
            yield return StartCoroutine(IsReloadNeed());
            // On a full run, ServerProgress rises by 10 per step, with 30 coming from inside
            // LoadAllPNG: 10+10+10+30+10+10+10+10 = 100.
            ServerProgress += 10;

            // isWebAccess comes from IsReloadNeed. LoadWebAccess does nothing beyond yielding one
            // frame, so this branch only advances progress.
            if (isWebAccess == "1")
            {
                yield return StartCoroutine(LoadWebAccess());
                ServerProgress += 10;
            }
            else
            {
                //检查是否本地已经有正常的文件，无则记录更新失败
                if (PlayerPrefs.GetString("UpdateCode") != string.Empty)
                {
                    ServerProgress += 10;
                }
                else
                {
                    IsOnline = false;
                    LoadFailed = true;
                    LoadFailedNumber = 1;
                    LoadFailedWord = "1:Never Load Data,Load Failed";
                    PrintLocal("[LoadXml:Failed]" + LoadFailedWord);
                }
            }


            // IsReloadNeed clears isLocalAccess when the version is missing, which sends control
            // to the cached-data check below.
            if (isLocalAccess == "1")
            {
                yield return StartCoroutine(LoadLocalAccess());
                ServerProgress += 10;
                yield return StartCoroutine(LoadAllPNG());
                ServerProgress += 10;
                yield return StartCoroutine(LoadSDKSetting());
                ServerProgress += 10;
                
                // These steps run after LoadLocalAccess because they read the ReloadresouceNeed
                // flag and GameLocalSetting text it sets.
                yield return StartCoroutine(LoadChannelSetting());
                ServerProgress += 10;
                yield return StartCoroutine(LoadAllPlayerPrefs());
                ServerProgress += 10;
                yield return StartCoroutine(LoadTime());
                // Saving UpdateCode only after every step has run lets the next launch compare
                // against it in LoadLocalAccess and skip reloading when it is unchanged.
                PlayerPrefs.SetString("UpdateCode", isUpDate);
            }
            else
            {
                //检查是否本地已经有正常的文件，无则记录更新失败
                if (PlayerPrefs.GetString("UpdateCode") != string.Empty)
                {
                    // 80 stands in for the progress the skipped steps would have added: 10 + 30 +
                    // 10 + 10 + 10 + 10.
                    ServerProgress += 80;
                }
                else
                {
                    IsOnline = false;
                    LoadFailed = true;
                    LoadFailedNumber = 1;
                    LoadFailedWord = "1:Never Load Data,Load Failed";
                    PrintLocal("[LoadXml:Failed]" + LoadFailedWord);
                }
            }
        }
        else
        {
            IsOnline = false;
        }

    }

    /// <summary>
    /// 是否需要重元更新
    /// </summary>
    /// <returns></returns>
    private IEnumerator IsReloadNeed()
    {
        string web = serverlocal + "/GameDataLoad.json";

        WWW w = new WWW(web);

        yield return w;

        //过程一：下载完毕
        //过程二：下载无错误发生，则进行解析
        if (w.isDone && w.error == null)
        {
            JSONNode N = JSONNode.Parse(w.text);
            // A version with no entry in GameDataLoad.json is treated as a failure rather than as
            // defaults.
            if (N[Version].Count != 0)
            {
                IsOnline = true;

                // The access switches and the log switch are read as strings from the Android
                // section; callers compare them against "1".
                isWebAccess = N[Version]["Android"]["WebAccess"].Value;
                isLocalAccess = N[Version]["Android"]["LocalAccess"].Value;
                isUpdataNotice = N[Version]["Android"]["UpdataNotice"].Value;
                isLogControl = N[Version]["Android"]["LogControl"].Value;

                PrintLocal("[IsReloadNeed:Success]");
            }
            else
            {
                //没有当前刷新的记录设置此刷新则错误
                IsOnline = false;
                LoadFailed = true;
                LoadFailedNumber = 1;
                LoadFailedWord = "1:Don't Have The Setting Of Version:" + Version;
                PrintLocal("[IsReloadNeed:Failed]" + LoadFailedWord);

                //确保其他文件的加载暂时关闭
                isWebAccess = string.Empty;
                isLocalAccess = string.Empty;
            }
        }
        //下载发生错误
        else
        {
            IsOnline = false;
            LoadFailed = true;
            LoadFailedNumber = 1;
            LoadFailedWord = "1:" + web + " error \n2:StateAccess:" + w.isDone + "\n3:Error" + w.error;
            PrintLocal("[IsReloadNeed:Failed]" + LoadFailedWord);
        }

        // Runs on every path, so on failure the plugin receives whatever isLogControl held before,
        // which may be empty.
        Plugin_Miririo._plugin.Call("FunctionL", isLogControl);
    }
    /// <summary>
    /// 读取本地存储
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadLocalAccess()
    {
        string web = serverlocal + "/GameLocalSetting.json";

        WWW w = new WWW(web);

        yield return w;

        //过程一：下载完毕
        //过程二：下载无错误发生，则进行解析
        if (w.isDone && w.error == null)
        {
            JSONNode N = JSONNode.Parse(w.text);

            // The whole document is kept as text so LoadAllPNG and LoadAllPlayerPrefs can re-parse
            // it without downloading it again.
            GameLocalSetting = N.ToString();
            //是否需要重新下载
            //首次下载或者重载为true
            if (N[Version].Count != 0)
            {
                isUpDate = N[Version]["UpdateCode"].Value;

                // Reloads resources when the server's UpdateCode differs from the saved one, for
                // example saved "3" and server "4", or when a reload was already requested.
                // UpdateCode itself is saved later, at the end of LoadXml.
                if ((PlayerPrefs.GetString("UpdateCode") != isUpDate) || ReloadresouceNeed)
                {
                    ReloadresouceNeed = true;

                    GameAccessName = N[Version]["GameAccessName"].Value;
                    PlayerPrefs.SetString("GameAccessNameBuff", GameAccessName);
                    GameAccessID = N[Version]["GameAccessID"].Value;
                    PlayerPrefs.SetString("GameAccessIDBuff", GameAccessID);

                    // Security is read from the document root, not from the version node like the
                    // other values.
                    Security = N["Security"].Value;
                    PlayerPrefs.SetString("SecurityBuff", Security);

                    Md5Swtich = N[Version]["GameSetting"]["Channel"]["Md5Swtich"].Value;
                    PlayerPrefs.SetString("Md5SwtichBuff", Md5Swtich);

                    PrintLocal("[LoadLocalAccess:Success]");

                }
                //无缓存则重新读取
                else if ((PlayerPrefs.GetString("GameAccessNameBuff") == string.Empty) && (PlayerPrefs.GetString("SecurityBuff") == string.Empty))
                {
                    ReloadresouceNeed = true;
                    PlayerPrefs.SetString("UpdateCode", isUpDate);
                    //重新记录
                    GameAccessName = N[Version]["GameAccessName"].Value;
                    PlayerPrefs.SetString("GameAccessNameBuff", GameAccessName);

                    GameAccessID = N[Version]["GameAccessID"].Value;
                    PlayerPrefs.SetString("GameAccessIDBuff", GameAccessID);

                    Security = N["Security"].Value;
                    PlayerPrefs.SetString("SecurityBuff", Security);

                    Md5Swtich = N[Version]["GameSetting"]["Channel"]["Md5Swtich"].Value;
                    PlayerPrefs.SetString("Md5SwtichBuff", Md5Swtich);

                    PrintLocal("[LoadLocalAccess:Reload->Success]");
                }
                else
                {
                    PrintLocal("[LoadLocalAccess]:Using Defalt,Courrent Verison " + isUpDate);
                }
            }
            else if ((PlayerPrefs.GetString("GameAccessNameBuff") == string.Empty) && (PlayerPrefs.GetString("SecurityBuff") == string.Empty))
            {
                // With no version entry and no cached data, this is failure 2. Subtracting 10
                // cancels the progress LoadXml adds after this coroutine.
                IsOnlineUpdate = true;
                LoadFailed = true;
                LoadFailedNumber = 2;
                ServerProgress -= 10;
                PrintLocal(LoadFailedNumber + ":[LoadLocalAccessError]:No Data Setting,And You Hadn't Any Data With Version " + Version);
            }
            else
            {
                PrintLocal("[LoadLocalAccess]:No Data Setting,Keep Defalt");
            }

        }
        //下载发生错误
        else
        {
            // A download error sets failure 2 but leaves ServerProgress unchanged, so LoadXml
            // still adds its 10.
            IsOnline = false;
            LoadFailed = true;
            LoadFailedNumber = 2;
            LoadFailedWord = "1:" + web + " error \n2:StateAccess:" + w.isDone + "\n3:Error" + w.error;
            PrintLocal("[LoadLocalAccess:Failed]" + LoadFailedWord);
        }
    }

   
    /// <summary>
    /// 读取SDK计费配置
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadSDKSetting()
    {
        // Skipped entirely unless LoadLocalAccess requested a resource reload.
        if (ReloadresouceNeed==true)
        {
            string web = serverlocal + "/SDKSetting/" + CurrentChannel + ".json";

            WWW w = new WWW(web);

            PrintLocal("[LoadSDKSetting]:web="+web);

            yield return w;

            //过程一：下载完毕
            //过程二：下载无错误发生，则进行解析
            if (w.isDone && w.error == null)
            {
                JSONNode N = JSONNode.Parse(w.text);

                UnityEngine.Debug.Log("[download text]" + w.text);
                if (N[Version].Count != 0)
                {
                    // IsSDKChannel is set whenever this channel file has an entry for the version,
                    // even when SDKNeed is not "1".
                    PlayerPrefs.SetString("IsSDKChannel", "1");
                    UnityEngine.Debug.Log("[set sdkChannel]");
                    isSDKNeed = N[Version]["SDKNeed"].Value;
                    yield return StartCoroutine(SavePlayerPrefs("isSDKNeed", isSDKNeed));

                    //是否是SDK供应商
                    if (isSDKNeed == "1")
                    {
                        SDKKey = N[Version]["SDKKey"].Value;
                        SDKValue = N[Version]["SDKValue"].Value;
                        SDKPay = N[Version]["SDKPay"].Value;
                        yield return StartCoroutine(SavePlayerPrefs("SDKKey", SDKKey));
                        yield return StartCoroutine(SavePlayerPrefs("SDKValue", SDKValue));
                        yield return StartCoroutine(SavePlayerPrefs("SDKPay", SDKPay));
                        // Reads PID1, PID2 and so on until the first entry with an empty paycode.
                        // With PID1 and PID2 present, six keys are saved: PID1paycode,
                        // PID1pricefloat, PID1des, then the same for PID2. Keys saved earlier for
                        // higher PID numbers are not removed.
                        int countPID = 1;
                        while (true)
                        {
                            string paycode = N[Version]["PID" + countPID]["paycode"].Value;
                            if (paycode == string.Empty)
                            {
                                break;
                            }
                            string pricefloat = N[Version]["PID" + countPID]["pricefloat"].Value;
                            string des = N[Version]["PID" + countPID]["des"].Value;

                            yield return StartCoroutine(SavePlayerPrefs("PID" + countPID + "paycode", paycode));
                            yield return StartCoroutine(SavePlayerPrefs("PID" + countPID + "pricefloat", pricefloat));
                            yield return StartCoroutine(SavePlayerPrefs("PID" + countPID + "des", des));
                            countPID++;
                        }
                        PrintLocal("[LoadSDKSetting:Success]");
                    }

                }
                else if (PlayerPrefs.GetString("isSDKNeed") == "1")
                {
                    // A missing version entry counts as failure 4 only if an earlier run saved
                    // isSDKNeed as "1". Subtracting 10 offsets LoadXml's increment.
                    LoadFailedNumber = 4;
                    ServerProgress -= 10;
                    IsOnlineUpdate = true;
                    PrintLocal("[LoadSDKSettingError:Never Have Data Setting Of Version " + Version + "]");
                }
                else
                {
                    PrintLocal("[LoadSDKSetting:No Data Setting Of Version " + Version + ",Keep Defalt]");
                }
            }
            //下载发生错误
            else
            {
                // On a download error only the failure number is set; LoadFailed and
                // ServerProgress are not touched.
                LoadFailedNumber = 4;
                PrintLocal("[LoadSDKSetting:Failed]->Don't have such SDK channel->" + CurrentChannel);
            }
        }
    }

    /// <summary>
    /// 若有web控制 暂时没有
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadWebAccess()
    {
        yield return null;
    }
    #region 功能模块
    /// <summary>
    /// 加载资源图片
    /// </summary>
    /// <param name="postion"></param>
    /// <param name="keyword"></param>
    /// <returns></returns>
    private IEnumerator LoadPNG(string postion, string keyword)
    {
        // Downloads nothing unless a reload was requested or the address is empty. On error the
        // previous file and its saved path stay in place.
        if (ReloadresouceNeed)
        {
            if (postion != string.Empty)
            {
                WWW pngwww = new WWW(postion);
                yield return pngwww;

                //过程二：下载无错误发生，则进行解析
                if (pngwww.isDone)
                {
                    if (pngwww.error == null)
                    {
                        if (pngwww.texture != null)
                        {
                            if (File.Exists(Application.persistentDataPath + "/" + keyword + ".qinsorce"))
                            {
                                File.Delete(Application.persistentDataPath + "/" + keyword + ".qinsorce");
                            }
                            // The texture is re-encoded to PNG and written to
                            // persistentDataPath/keyword.qinsorce. Its path is saved under
                            // "LoadPNG" plus the keyword; for example, "BackGround" is saved under
                            // "LoadPNGBackGround".
                            byte[] byt = pngwww.texture.EncodeToPNG();
                            File.WriteAllBytes(Application.persistentDataPath + "/" + keyword + ".qinsorce", byt);
                            PlayerPrefs.SetString("LoadPNG" + keyword, Application.persistentDataPath + "/" + keyword + ".qinsorce");
                            PrintLocal("[LoadPNG]->LoadPNG" + keyword);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// load每个界面的图片
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadAllPNG()
    {
        if (ReloadresouceNeed)
        {
            // Five images at 6 each add 30. The no-reload branch also adds 30 (three times 10), so
            // the progress total matches either way.
            int TotalNumber = 6;
            // Re-parses the text saved by LoadLocalAccess, so this relies on that step having run
            // first in the same session.
            JSONNode N = JSONNode.Parse(GameLocalSetting);
            //公告
            string postion = N[Version]["GameSetting"]["Announcement"].Value;

            if (postion != string.Empty)
            {
                yield return StartCoroutine(LoadPNG(postion, "Announcement"));
            }
            ServerProgress += TotalNumber;
            //背景
            postion = N[Version]["GameSetting"]["BackGround"].Value;

            if (postion != string.Empty)
            {
                yield return StartCoroutine(LoadPNG(postion, "BackGround"));
            }
            ServerProgress += TotalNumber;
            //礼包UI
            postion = N[Version]["GameSetting"]["SuperSell"]["BackGround"].Value;

            if (postion != string.Empty)
            {
                yield return StartCoroutine(LoadPNG(postion, "SuperSellBackGround"));
            }
            ServerProgress += TotalNumber;
            //礼包按钮
            postion = N[Version]["GameSetting"]["SuperSell"]["Button"].Value;
            if (postion != string.Empty)
            {
                yield return StartCoroutine(LoadPNG(postion, "SuperSellButton"));
            }
            ServerProgress += TotalNumber;
            //每日弹框
            postion = N[Version]["GameSetting"]["DailyPop"].Value;
            if (postion != string.Empty)
            {
                yield return StartCoroutine(LoadPNG(postion, "DailyPop"));
            }
            ServerProgress += TotalNumber;
        }
        else
        {
            ServerProgress += 10;
            ServerProgress += 10;
            ServerProgress += 10;
        }
    }
    /// <summary>
    /// load每个玩家信息到Player
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadAllPlayerPrefs()
    {
        // Copies role range and switch values from the cached local settings into PlayerPrefs,
        // only when a reload was requested.
        if (ReloadresouceNeed)
        {
            JSONNode N = JSONNode.Parse(GameLocalSetting);
            //角色代码
            string keyword = N[Version]["GameSetting"]["RoleList"]["Min"].Value;

            yield return StartCoroutine(SavePlayerPrefs("Min", keyword));
            keyword = N[Version]["GameSetting"]["RoleList"]["Max"].Value;
            yield return StartCoroutine(SavePlayerPrefs("Max", keyword));
            
            //主渠道MD5切换
            keyword = N[Version]["GameSetting"]["Channel"]["Md5Swtich"].Value;
            yield return StartCoroutine(SavePlayerPrefs("Md5Swtich", keyword));

            keyword = N[Version]["GameSetting"]["Channel"]["WechatShareSwitch"].Value;
            yield return StartCoroutine(SavePlayerPrefs("WechatShareSwitch", keyword));
        }
    }
    /// <summary>
    /// load子渠道配置
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadChannelSetting()
    {
        if (ReloadresouceNeed)
        {
            string web = serverlocal + "/ChannelSetting/" + CurrentChannel + ".json";

            WWW w = new WWW(web);

            yield return w;

            //过程一：下载完毕
            //过程二：下载无错误发生，则进行解析
            if (w.isDone && w.error == null)
            {
                JSONNode N = JSONNode.Parse(w.text);
                // Channel values are saved with the channel code as a prefix, for example channel
                // + "ADPlatform", so several channels can share one PlayerPrefs store.
                if (N[Version].Count != 0)
                {
                    string ADPlatform = N[Version]["ADPlatform"].Value;
                    string CMd5Swtich = N[Version]["Md5Swtich"].Value;
                    string WechatShareSwitch = N[Version]["WechatShareSwitch"].Value;
                    string WechatLogo = N[Version]["WechatLogo"].Value;
                    string UpdatePNG = N[Version]["UpdatePNG"].Value;
                    string UpdatePNGLink = N[Version]["UpdatePNGLink"].Value;
                    if (UpdatePNG != string.Empty)
                    {
                        // The update image is downloaded before the keys are saved, and its
                        // address is stored as well.
                        yield return StartCoroutine(LoadPNG(UpdatePNG, "UpdatePNG"));
                    }
                    yield return StartCoroutine(SavePlayerPrefs(CurrentChannel + "ADPlatform", ADPlatform));
                    yield return StartCoroutine(SavePlayerPrefs(CurrentChannel + "Md5Swtich", CMd5Swtich));
                    yield return StartCoroutine(SavePlayerPrefs(CurrentChannel + "WechatShareSwitch", WechatShareSwitch));
                    yield return StartCoroutine(SavePlayerPrefs(CurrentChannel + "WechatLogo", WechatLogo));
                    yield return StartCoroutine(SavePlayerPrefs(CurrentChannel + "UpdatePNG", UpdatePNG));
                    yield return StartCoroutine(SavePlayerPrefs(CurrentChannel + "UpdatePNGLink", UpdatePNGLink));

                    PrintLocal("[LoadChannelSetting:Success]");

                }
                else if (PlayerPrefs.GetString("Md5Swtich") != string.Empty)
                {
                    PrintLocal("[LoadChannelSetting:No Data Setting Of Version " + Version + ",Keep Defalt]");
                }
                else
                {
                    // With no version entry and no cached data, the loader marks itself offline,
                    // records failure 4 and subtracts 10 to offset LoadXml's increment.
                    ServerProgress -= 10;
                    IsOnline = false;
                    LoadFailedNumber = 4;
                    PrintLocal("[LoadChannelSettingError:Never Have Data Setting Of Version " + Version + "]");
                    IsOnlineUpdate = true;
                }

            }
            //下载发生错误
            else
            {
                // A download error also marks the loader offline and subtracts 10 from progress.
                ServerProgress -= 10;
                IsOnline = false;
                LoadFailedNumber = 4;
                LoadFailedWord = "LoadChannelSetting:" + web + " error \n2:StateAccess:" + w.isDone + "\n3:Error" + w.error;
                PrintLocal("[LoadChannelSetting:Failed]" + LoadFailedWord);
            }
        }
    }


    /// <summary>
    /// 存储数据到玩家文件
    /// </summary>
    /// <returns></returns>
    private IEnumerator SavePlayerPrefs(string keyword, string keyvalue)
    {
        // Writes the value, then waits one frame. Callers that yield on this coroutine therefore
        // spend one frame per saved key.
        PlayerPrefs.SetString(keyword, keyvalue);
        yield return null;
    }
    #endregion

    /// <summary>
    /// 在线获取时间戳
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadTime()
    {
        string web = time;
        WWW w = new WWW(web);

        yield return w;
        //过程一：下载完毕
        if (w.isDone && w.error == null)
        {
            // If the server text can't be parsed, Convert.ToDateTime throws and this coroutine
            // ends before the online flags are set.
            DateTime serverDT = Convert.ToDateTime(w.text);

            // Compares only the day of the month, so a server day of 5 and a device day of 5 give
            // true.
            if (serverDT.Date.Day - System.DateTime.Now.Day == 0)
            {
                istoday = true;
            }
            else
            {
                istoday = false;
            }
            //在线
            if (istoday)
            {
                // TodayTime holds a day-of-month string. A new day is counted when it is empty or
                // differs from the device's current day.
                if (PlayerPrefs.GetString("TodayTime") == string.Empty)
                {
                    PlayerPrefs.SetString("TodayTime", serverDT.Date.Day.ToString());
                    // 新的一天确认取日期成功
                    isNewDay = true;
                }
                else
                {

                    if (DateTime.Now.Day.ToString() != PlayerPrefs.GetString("TodayTime"))
                    {
                        PlayerPrefs.SetString("TodayTime", serverDT.Date.Day.ToString());
                        // 新的一天确认取日期成功
                        isNewDay = true;
                    }
                    else
                    {
                        isNewDay = false;
                    }
                }
                // On a new day, the sign-in flag and the daily popup flag are set again for the
                // game to read.
                if (isNewDay)
                {
                    PlayerPrefs.SetString("Signed", "1");
                    PlayerPrefs.SetInt("DailyPopShow", 1);
                }
            }
            // 线上验证，根据timestamp
            isOnlineTime = true;
            IsOnline = true;
        }
        else
        {
            //离线
            isOnlineTime = false;
            IsOnline = false;
        }
    }


    //获取PID
    public IEnumerator Gift_GetPid(string code)
    {
        // Posts the app name, the current reward_num and the entered code, then reads the JSON
        // reply.
        string url = "http://203.0.113.10//op/index.php/Api/Excode/verify";
        WWWForm form = new WWWForm();
        //app 唯一识别码 存储
        form.AddField("appid", GameAccessName);
        //用唯一码
        form.AddField("accesstoken", reward_num);
        //兑换码 后台可能设置一个
        form.AddField("code", code);
        WWW getData = new WWW(url, form);
        yield return getData;
        // On a request error, or a non-zero errorcode, reward_type and reward_num keep their
        // previous values.
        if (getData.error != null)
        {
            yield return null;
        }
        else
        {
            JSONNode N = JSONNode.Parse(getData.text);
            string errorcodeString = (N["errorcode"]).Value;
            if (errorcodeString == "0")
            {
                reward_type = (N["reward_type"]).Value;
                // reward_num also goes out as the accesstoken field on the next call. It starts as
                // "-1" and is replaced by each successful reply.
                reward_num = (N["reward_num"]).Value;
                print("valueString=" + reward_type + "errmsgString=" + reward_num);
            }
            else
            {
                yield return null;
            }
        }


        yield return null;
    }

    public void PrintLocal(string msg)
    {
        // Messages are printed only when LogShow is enabled.
        if (LogShow)
        {
            print(msg);
        }
    }

    /// <summary>
    /// When true, LoadXml downloads nothing and only sets IsOnline to false.
    /// </summary>
    public bool OffLineMode = false;

    /// <summary>
    /// Set to true by LoadLocalAccess when the server's UpdateCode changes or the cache is empty.
    /// It gates the image, SDK, channel and player pref steps; the shown code only ever sets it to
    /// true.
    /// </summary>
    public bool ReloadresouceNeed = false;

    public bool LogShow = false;

    public JFSocket mJFsocket;

    /// <summary>
    /// Filled by LoadShowController, either from the downloaded ad image or from the cached file.
    /// </summary>
    public Texture2D texture2D;//一次图片仅加载一次
    public bool ShowedIMAD;

    //链接设置
    //web端获取 JSOM服务器地址 本地端更新
    public string serverlocal = "http://203.0.113.10/setting/giveitup2";
    //时间链接
    public string time = "http://203.0.113.10/datetime.php";
    //兑换码 获取礼品
    public string exchange = "http://203.0.113.10//op/index.php/Api/Excode/verify";
    //提供给后台服务器通过access_token上传分数(暂时没有使用)
    public string accesstoken = string.Empty;
    //分数上传 地址 通过wwwform?分数等 同上
    public string UpLoadSocreWeb = "http://192.168.1.8/demo.cgi?";
    public static ArrayList Pid_List = new ArrayList();
    public static ArrayList Pricefloat_List = new ArrayList();
    public static ArrayList Des_List = new ArrayList();
    //Resoucre来自本地
    public string Version = String.Empty;//获取包编号 先从Resources加载
    /// <summary>
    /// Channel code that selects the ad table entry and the per-channel SDK and channel JSON files,
    /// and that is appended to saved keys.
    /// </summary>
    public string CurrentChannel = String.Empty;//渠道代码

    private string isWebAccess = String.Empty;//暂时没有使用，Web访问总开关 
    private string isLocalAccess = String.Empty;//本地访问总开关 必须开
    private string MyMac = String.Empty;
    public string downLoadUrl = string.Empty;
    /// <summary>
    /// Used as the ad image address only until LoadShowController reads a channel entry and
    /// replaces it with that entry's textURL.
    /// </summary>
    private string textUrl = "https://storage.example/stick-tennis/im_pic.jpg";

    /// <summary>
    /// Appended to Application.persistentDataPath to form the cached ad image file path.
    /// </summary>
    public string savePath = "/picture.png";

    public string channelShowIm = string.Empty;


    public static string isUpdataNotice = string.Empty;//更新开关 强制更新
    public static string isLogControl = string.Empty;//LOG开关


    //获取GameLocalSetting 用于其他层次的数据访问
    private static string GameLocalSetting = String.Empty;
    public static string Security = String.Empty;
    public static string Md5Swtich = string.Empty;
    //GameAccessName每个游戏唯一
    public static string GameAccessName = String.Empty;
    public static string GameAccessID = String.Empty;
    //SDK是否开启
    public static string isSDKNeed = String.Empty;

    //SDK配置
    public static string SDKKey = String.Empty;
    public static string SDKValue = String.Empty;
    public static string SDKPay = string.Empty;

    //加载失败的原因
    public static string LoadFailedWord = String.Empty;

    //不一定严格按照25 50 75 100
    public static int ServerProgress = 0;
    /// <summary>
    /// Failure codes set above: 1 for the version check or missing data, 2 for local settings, 4
    /// for SDK or channel settings; -1 means none has been set.
    /// </summary>
    public static int LoadFailedNumber = -1;
    //是否加载失败
    public static bool LoadFailed = false;
    //是否联网
    public static bool IsOnline = false;

    //是否开始读取
    public static bool IsServerGoing = false;

    //广告平台
    public static string Ad_palfrom = String.Empty;


    //是否开启线上广告显示
    public static bool IsOnlineUpdate = false;

    //福利社
    public static string reward_type = "-1";
    public static string reward_num = "-1";

    /// <summary>
    /// Set only when the ad table has data for the current channel; StartLoadShowController checks
    /// it to avoid loading again.
    /// </summary>
    public static bool isLoadedShowController = false;

    //点击比率
    public static string SDKRate = string.Empty;
    /// <summary>
    /// Holds JSON text of the show type setting node rather than a single value.
    /// </summary>
    public static string ADShowSetting = string.Empty;
    //第几天
    public static string SDKWeek = String.Empty;
    
    public static string SDKTimeSetting = string.Empty;

    public static string SDKLocalRate = string.Empty;

    public static string SDKImShow = string.Empty;

    /// <summary>
    /// 线上时间是否获取成功
    /// </summary>
    public static bool isOnlineTime = false;

    public static bool istoday = false;
    /// <summary>
    /// Set by LoadTime; true when the stored TodayTime day was empty or differed from the device
    /// day.
    /// </summary>
    public static bool isNewDay = false;

    public static string ADPlatform = string.Empty;

    //更新代码
    public static string isUpDate = string.Empty;

    /// <summary>
    /// Name read from the ad table's otherAD key and saved per channel.
    /// </summary>
    public static string otherADName = string.Empty;
}

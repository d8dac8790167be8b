/*
 * Loads the seven textures of the full-screen promotion: header title, main image, sub title and
 * four icons. It calls back once every attempt has finished. loadImageTexture starts four loaders.
 * Each loader asks ImageManager for a cached texture and uses it directly, or starts a WWW
 * coroutine that downloads the image, assigns it to the matching ViewManager RawImage and saves it
 * to the cache. Every attempt, cached, downloaded or failed, passes through
 * ifDoneJobAboutAllTextureThenCallBack exactly once and marks its isLoad slot on success. When the
 * count reaches zero, the callback gets true only if all seven slots are set. numOfJob and isLoad
 * are set only in Awake.
 */
using Boomlagoon.JSON;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Percent
{
    /// <summary>퍼센트 이미지 텍스쳐 로드 클래스</summary>
    public class TextureLoader : MonoBehaviour
    {
        /// <summary>
        /// Attempts still outstanding: starts at 7 and drops by one as each texture finishes,
        /// whatever the outcome.
        /// </summary>
        private int numOfJob;
        /// <summary>
        /// Success flag per slot: 0 header title, 1 main image, 2 sub title, 3 to 6 the four icons.
        /// </summary>
        private bool[] isLoad;

        private UnityAction<bool> onTextureLoadAction;
        private ImageManager imgManager;
        private ViewManager viewManager;

        void Awake()
        {
            imgManager = new ImageManager();
            // ViewManager 레퍼런스를 Hierarchy에서 탐색 (자식 컴포넌트)
            viewManager = this.GetComponentInChildren<ViewManager>();
            // 전면 광고에 표시될 이미지 텍스쳐 개수
            numOfJob = ViewManager.VALUE_NUM_OF_LOAD_TEXTURE;
            // Sized from the same constant as numOfJob, so each counted job owns exactly one slot.
            isLoad = new bool[ViewManager.VALUE_NUM_OF_LOAD_TEXTURE];
        }

        /// <summary>이미지 텍스쳐를 로드하는 메소드.</summary>
        /// <param name="json">광고 리소스 요청 응답 값으로 받은 리소스.</param>
        internal void loadImageTexture(JSONObject json, MarketData[] marketDatas, UnityAction<bool> onTextureLoadAction)
        {
            // Stored before any loader runs because a cache hit counts its job synchronously; if
            // all seven textures come from the cache, the callback fires before loadImageTexture
            // returns.
            this.onTextureLoadAction = onTextureLoadAction;
            // Main 제목 이미지 텍스쳐 로드
            loadHeadTitleTexture(json);
            // Main 이미지 텍스쳐 로드
            loadMainTexture(marketDatas);
            // Sub 제목 이미지 텍스쳐 로드
            loadSubTitleTexture(json);
            // Sub 아이콘 텍스쳐 로드
            loadSubTextures(marketDatas);
        }

        private void loadHeadTitleTexture(JSONObject json)
        {
            // The header title uses fixed cache keys rather than a game ID, since the feature
            // shows only one.
            if (imgManager.isCacheExist
                ("percentMainTitleImgUrl",
                  "percentMainTitleImgFileName",
                    json.GetString(PercentHttp.RES_PARAM_HEAD_TITLE_IMG_URL)))
            {
                // 광고 UI에 표시할 제목 이미지 캐시 파일 존재.
                Texture2D loadedTexture = imgManager.loadTextureFromCache("percentMainTitleImgFileName");
                // A cache entry that fails to load falls back to a download; the job is then
                // counted once, inside the coroutine, not in this method.
                if (loadedTexture == null)
                {
                    StartCoroutine(getHeadTitleTexture(json.GetString(PercentHttp.RES_PARAM_HEAD_TITLE_IMG_URL)));
                }
                else {
                    viewManager.title.texture = loadedTexture;
                    isLoad[0] = true;
                    ifDoneJobAboutAllTextureThenCallBack();
                }
            }
            else {
                // 광고 UI에 표시할 제목 이미지 캐시 파일 없음.
                StartCoroutine(getHeadTitleTexture(json.GetString(PercentHttp.RES_PARAM_HEAD_TITLE_IMG_URL)));
            }
        }

        /// <summary>광고에 표시할 제목 이미지 텍스쳐를 세팅하는 메소드.</summary>
        /// <param name="url">해당 이미지 URL.</param>
        private IEnumerator getHeadTitleTexture(string url)
        {
            WWW www = new WWW(url);
            // Yielding the WWW suspends the coroutine until the request completes or fails.
            yield return www;

            if (!PercentHttp.isRequestError(www))
            {// 제목 이미지 텍스쳐 요청 성공
                viewManager.title.texture = www.texture;
                // Resizes the RawImage to the downloaded texture's pixel size.
                viewManager.title.SetNativeSize();
                imgManager.saveTexture
                ("percentMainTitleImgUrl",
                    "percentMainTitleImgFileName",
                        www.texture,
                            url);
                isLoad[0] = true;
            }
            else {
                // 제목 이미지 텍스쳐 요청 실패
                Logger.error("Get main title image FAIL.");
                // On failure the slot stays false and one extra frame passes. The job is still
                // counted, so the final callback can report false instead of never firing.
                yield return null;
            }
            ifDoneJobAboutAllTextureThenCallBack();
            // Disposed only after the counter update, so a final callback runs before the request
            // is released.
            www.Dispose();
        }

        /// <summary>광고에 표시할 메인 이미지 텍스쳐를 세팅하는 메소드.</summary>
        private void loadMainTexture(MarketData[] marketDatas)
        {
            // The main image and the icons save under different key prefixes ("percentGameImg..."
            // and "percentGameIconImg..."), so one game's main image and its icon can both stay
            // cached.
            if (imgManager.isCacheExist
                (marketDatas[MarketingDataLoader.DATA_MAIN].gameId,
                    marketDatas[MarketingDataLoader.DATA_MAIN].imageUrl))
            {// 광고 UI에 표시할 메인 이미지 캐시 파일 존재.
                Texture2D loadedMain = imgManager.loadTextureFromCache("percentGameImgFileName" + marketDatas[MarketingDataLoader.DATA_MAIN].gameId);
                if (loadedMain == null)
                {
                    StartCoroutine(getMainTexture(marketDatas[MarketingDataLoader.DATA_MAIN].gameId, marketDatas[MarketingDataLoader.DATA_MAIN].imageUrl));
                }
                else
                {
                    viewManager.main.texture = loadedMain;
                    isLoad[1] = true;
                    ifDoneJobAboutAllTextureThenCallBack();
                }
            }
            else
            {// 광고 UI에 표시할 메인 이미지 캐시 파일 없음.
                StartCoroutine(getMainTexture(marketDatas[MarketingDataLoader.DATA_MAIN].gameId, marketDatas[MarketingDataLoader.DATA_MAIN].imageUrl));
            }
        }

        /// <summary>광고에 표시할 메인 이미지 텍스쳐를 세팅하는 메소드.</summary>
        /// <param name="url">해당 이미지 URL.</param>
        private IEnumerator getMainTexture(int gameID, string url)
        {
            WWW www = new WWW(url);
            yield return www;

            if (!PercentHttp.isRequestError(www))
            {// 메인 이미지 텍스쳐 요청 성공
                viewManager.main.texture = www.texture;
                imgManager.saveTexture
                ("percentGameImgUrl" + gameID,
                    "percentGameImgFileName" + gameID,
                        www.texture,
                            url);
                isLoad[1] = true;
            }
            else {
                // 메인 이미지 텍스쳐 요청 실패
                Logger.error("Get main image FAIL.");
                yield return null;
            }
            ifDoneJobAboutAllTextureThenCallBack();
            www.Dispose();
        }

        /// <summary>광고에 표시할 서브 제목 이미지 텍스쳐를 세팅하는 메소드.</summary>
        private void loadSubTitleTexture(JSONObject json)
        {
            if (imgManager.isCacheExist
                ("percentSubTitleImgUrl",
                  "percentSubTitleImgFileName",
                    json.GetString(PercentHttp.RES_PARAM_SUB_TITLE_IMG_URL)))
            {// 광고 UI에 표시할 서브 제목 이미지 캐시 파일 존재.
                Texture2D loadedTexture = imgManager.loadTextureFromCache("percentSubTitleImgFileName");
                if (loadedTexture == null)
                {
                    StartCoroutine(getSubTitleTexture(json.GetString(PercentHttp.RES_PARAM_SUB_TITLE_IMG_URL)));
                }
                else {
                    viewManager.subTitle.texture = loadedTexture;
                    isLoad[2] = true;
                    ifDoneJobAboutAllTextureThenCallBack();
                }
            }
            else {
                // 광고 UI에 표시할 서브 제목 이미지 캐시 파일 없음.
                StartCoroutine(getSubTitleTexture(json.GetString(PercentHttp.RES_PARAM_SUB_TITLE_IMG_URL)));
            }
        }

        /// <summary>광고에 표시할 서브 제목 이미지 텍스쳐를 세팅하는 메소드.</summary>
        /// <param name="url">해당 이미지 URL.</param>
        private IEnumerator getSubTitleTexture(string url)
        {
            WWW www = new WWW(url);
            yield return www;

            if (!PercentHttp.isRequestError(www))
            {// 서브 제목 이미지 텍스쳐 요청 성공
                viewManager.subTitle.texture = www.texture;
                viewManager.subTitle.SetNativeSize();
                imgManager.saveTexture
                ("percentSubTitleImgUrl",
                    "percentSubTitleImgFileName",
                        www.texture,
                            url);
                isLoad[2] = true;
            }
            else {
                // 서브 제목 이미지 텍스쳐 요청 실패
                Logger.error("Get sub title image FAIL.");
                yield return null;
            }
            ifDoneJobAboutAllTextureThenCallBack();
            www.Dispose();
        }

        /// <summary>광고에 표시할 서브 이미지 텍스쳐들을 세팅하는 메소드.</summary>
        private void loadSubTextures(MarketData[] marketDatas)
        {
            // marketDatas entry 0 is the main game, so icons come from entries 1 to 4 and the
            // array needs at least five entries. For example, i = 1 fills sub[0] and isLoad[3],
            // and i = 4 fills sub[3] and isLoad[6].
            for (int i = 1; i <= ViewManager.VALUE_NUM_OF_SUB; i++)
            {
                if (imgManager.isCacheExist
                    (marketDatas[i].gameId,
                        marketDatas[i].iconUrl))
                {// 광고 UI에 표시할 서브 이미지 캐시 파일 존재.
                    Texture2D loadedSub = imgManager.loadTextureFromCache("percentGameIconImgFileName" + marketDatas[i].gameId);
                    if (loadedSub == null)
                    {
                        // Passes i - 1 as the view index; getSubTexture adds 3 to it and so
                        // reaches the same isLoad slot as i + 2 in the cache branch.
                        StartCoroutine(getSubTexture(marketDatas[i].gameId, marketDatas[i].iconUrl, i - 1));
                    }
                    else
                    {
                        viewManager.sub[i - 1].texture = loadedSub;
                        isLoad[i + 2] = true;
                        ifDoneJobAboutAllTextureThenCallBack();
                    }
                }
                else
                {// 광고 UI에 표시할 서브 이미지 캐시 파일 없음.
                    StartCoroutine(getSubTexture(marketDatas[i].gameId, marketDatas[i].iconUrl, i - 1));
                }
            }
        }

        /// <summary>광고에 표시할 서브 이미지 텍스쳐를 세팅하는 메소드.</summary>
        /// <param name="gameID">해당 이미지의 게임 ID;</param>
        /// <param name="url">해당 이미지 URL.</param>
        /// <param name="viewerID">해당 이미지 뷰 아이디.</param>
        private IEnumerator getSubTexture(int gameID, string url, int viewerID)
        {
            WWW www = new WWW(url);
            yield return www;

            if (!PercentHttp.isRequestError(www))
            {// 서브 이미지 텍스쳐 요청 성공
                viewManager.sub[viewerID].texture = www.texture;
                imgManager.saveTexture
                ("percentGameIconImgUrl" + gameID,
                    "percentGameIconImgFileName" + gameID,
                        www.texture,
                            url);
                // viewerID 0 to 3 maps to isLoad slots 3 to 6, after the header, main and sub
                // title slots.
                isLoad[viewerID + 3] = true;
            }
            else {
                // 서브 이미지 텍스쳐 요청 실패
                Logger.error("Get icon image FAIL.");
                yield return null;
            }
            ifDoneJobAboutAllTextureThenCallBack();
            www.Dispose();
        }

        /// <summary>모든 텍스쳐의 로드가 끝나면 콜백 함수를 실행하는 메소드.</summary>
        private void ifDoneJobAboutAllTextureThenCallBack()
        {
            // Pre-decrement: the first six finishing calls return here, and only the seventh,
            // which brings numOfJob to 0, reaches the result check.
            if ((--numOfJob) > 0) { return; }
            // The callback gets true only when every slot is set, and a null callback is skipped
            // in both branches.
            if (isAllTextureSetSuccess())
            {
                if (onTextureLoadAction != null)
                {
                    onTextureLoadAction.Invoke(true);
                }
            }
            else if (onTextureLoadAction != null)
            {
                onTextureLoadAction.Invoke(false);
            }
        }

        /// <summary>모든 텍스쳐들이 로드되었는 지 확인하는 메소드.</summary>
        /// <returns>모든 텍스쳐들이 로드되었는 지 (성공:<c>true</c> - 실패:<c>false</c>).</returns>
        private bool isAllTextureSetSuccess()
        {
            bool isSuccessAll = true;
            // Scans all slots without stopping early; any slot left false by a failed download
            // marks the whole load as failed.
            for (int i = 0; i < isLoad.Length; i++)
            {
                if (!isLoad[i].Equals(true))
                {
                    isSuccessAll = false;
                }
            }
            return isSuccessAll;
        }
    }
}

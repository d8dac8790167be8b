/*
 * Requests the promotion's data from the cross-marketing server: posts the game ID, platform and
 * region, keeps the parsed answer in json (read for the title images) and the promoted games in
 * marketingDatas (entry 0 the main game, 1 to 4 the sub games), and calls back with the outcome.
 */
using Boomlagoon.JSON;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Percent
{
    /// <summary>퍼센트 광고 데이터 요청 클래스</summary>
    public class MarketingDataLoader : MonoBehaviour
    {
        internal const int DATA_MAIN = 0;
        internal const int DATA_SUB_FIRST = 1;
        internal const int DATA_SUB_SECOND = 2;
        internal const int DATA_SUB_THIRD = 3;
        internal const int DATA_SUB_FOURTH = 4;

        internal JSONObject json;
        internal MarketData[] marketingDatas;

        /// <summary>광고 데이터를 요청하는 메소드.</summary>
        internal void requestMarketingData(int id, UnityAction<bool> callback)
        {
            StartCoroutine(getMarketingData(id, callback));
        }

        private IEnumerator getMarketingData(int id, UnityAction<bool> callback)
        {
            WWWForm form = new WWWForm();
            form.AddField(PercentHttp.REQ_PARAM_GAME_ID, id);
            form.AddField(PercentHttp.REQ_PARAM_OS, Util.getPlatform());
            form.AddField(PercentHttp.REQ_PARAM_COUNTRY, Util.getRegion());
            WWW www = new WWW(PercentHttp.resolve(PercentHttp.POST_REQ_GET_MARKETING_DATA), form);
            yield return www;

            bool isSuccess = false;
            if (PercentHttp.isRequestError(www))
            {
                Logger.error("Request marketing data FAIL. " + www.error);
            }
            else
            {
                json = JSONObject.Parse(www.text);
                if (json != null && PercentHttp.isRequestSuccess(json))
                {
                    JSONArray list = json.GetArray(PercentHttp.RES_PARAM_DATA_LIST);
                    marketingDatas = new MarketData[list.Length];
                    for (int i = 0; i < list.Length; i++)
                    {
                        JSONObject data = list[i].Obj;
                        marketingDatas[i] = new MarketData
                        {
                            gameId = (int)data.GetNumber(PercentHttp.RES_PARAM_GAME_ID),
                            storeUrl = data.GetString(PercentHttp.RES_PARAM_STORE_URL),
                            imageUrl = data.GetString(PercentHttp.RES_PARAM_IMG_URL),
                            iconUrl = data.GetString(PercentHttp.RES_PARAM_ICON_URL)
                        };
                    }
                    isSuccess = true;
                    Logger.info("Marketing data loaded: " + list.Length + " games.");
                }
                else
                {
                    Logger.error("Marketing data response is not success.");
                }
            }
            www.Dispose();
            callback(isSuccess);
        }
    }
}

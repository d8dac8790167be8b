/*
 * Holds the server host, request paths, request parameter names and response JSON keys for the
 * cross-marketing server, plus small helpers used around each request. resolve builds a full URL
 * from HOST and a path. isRequestError checks a finished WWW for failure. isRequestSuccess reads
 * the server's success flag from a parsed response. The strings are static and not readonly, so a
 * change to HOST affects every URL built after it.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Events;

namespace Percent
{
    /// <summary>퍼센트 서버와 통신하는 클래스.</summary> 
    public class PercentHttp
    {
        /// <summary>퍼센트 HTTP 통신을 진행하는 호스트 URL.</summary>
        internal static string HOST = "https://www.crossmarketing.example";
        /// <summary>퍼센트 광고 데이터를 요청하는 URI</summary>
        internal static string POST_REQ_GET_MARKETING_DATA = "/get_marketing_data";
        /// <summary>퍼센트 클릭 로그 전송 URI</summary>
        internal static string POST_REQ_CLICK = "/post_cross_click";

        /// <summary>[PARAM] 게임 ID</summary>
        internal static string REQ_PARAM_GAME_ID = "id";
        /// <summary>[PARAM] 기기 정보</summary>
        internal static string REQ_PARAM_OS = "os";
        /// <summary>[PARAM] 기기 국가 코드</summary>
        internal static string REQ_PARAM_COUNTRY = "country";
        /// <summary>[PARAM] 클릭한 광고의 게임 ID</summary>
        internal static string REQ_PARAM_CLICK_GAME_ID = "to_id";

        /// <summary>[RESOURCE] 응답 성공 여부</summary>
        internal static string RES_PARAM_RESULT = "success";
        /// <summary>[RESOURCE] header 영역의 이미지 URL</summary>
        internal static string RES_PARAM_HEAD_TITLE_IMG_URL = "headTitle";
        /// <summary>[RESOURCE] sub title 영역의 이미지 URL</summary>
        internal static string RES_PARAM_SUB_TITLE_IMG_URL = "subTitle";
        /// <summary>[RESOURCE] 광고 정보 리스트</summary>
        internal static string RES_PARAM_DATA_LIST = "marketDataList";
        /// <summary>[RESOURCE] 게임 ID</summary>
        internal static string RES_PARAM_GAME_ID = "game_id";
        /// <summary>[RESOURCE] Store URL</summary>
        internal static string RES_PARAM_STORE_URL = "store_url";
        /// <summary>[RESOURCE] 광고 이미지 URL</summary>
        internal static string RES_PARAM_IMG_URL = "image_url";
        /// <summary>[RESOURCE] 아이콘 이미지 URL</summary>
        internal static string RES_PARAM_ICON_URL = "icon_url";

        /// <summary>퍼센트 광고 요청 URL을 생성하는 메소드. (퍼센트 서버에 요청.)</summary> 
        /// <param name="url">요청 경로.</param>    
        internal static string resolve(string url)
        {
            // Plain concatenation with no separator added: resolve(POST_REQ_CLICK) yields HOST
            // followed by "/post_cross_click", so each path keeps its own leading slash.
            return HOST + url;
        }

        /// <summary>HTTP 요청 오류가 발생했는 지 확인하는 메소드.</summary> 
        /// <returns>HTTP 요청 오류가 발생했으면 <c>true</c> 아니면 <c>false</c>.</returns>
        internal static bool isRequestError(WWW www)
        {
            // Any non-null error string counts as failure, whatever the HTTP status or body.
            return www.error != null;
        }

        /// <summary>HTTP 응답 결과를 성공한건지 확인하는 메소드.</summary> 
        /// <returns>HTTP 응답이 성공했으면 <c>true</c> 아니면 <c>false</c>.</returns>
        internal static bool isRequestSuccess(JSONObject json)
        {
            // Reads the boolean stored under the "success" key; a response can arrive without a
            // transport error and still be reported as unsuccessful here.
            return json.GetBoolean(RES_PARAM_RESULT);
        }
    }
}

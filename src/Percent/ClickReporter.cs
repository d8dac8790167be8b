/*
 * Reports a tap on a promoted game to the cross-marketing server: posts this game's ID and the
 * tapped game's ID, and logs the outcome.
 */
using System.Collections;
using UnityEngine;

namespace Percent
{
    /// <summary>퍼센트 광고 클릭 로그 전송 클래스</summary>
    public class ClickReporter : MonoBehaviour
    {
        /// <summary>클릭 로그를 전송하는 메소드.</summary>
        /// <param name="id">게임 ID.</param>
        /// <param name="toId">클릭한 광고의 게임 ID.</param>
        internal void report(int id, int toId)
        {
            StartCoroutine(postClick(id, toId));
        }

        private IEnumerator postClick(int id, int toId)
        {
            WWWForm form = new WWWForm();
            form.AddField(PercentHttp.REQ_PARAM_GAME_ID, id);
            form.AddField(PercentHttp.REQ_PARAM_CLICK_GAME_ID, toId);
            WWW www = new WWW(PercentHttp.resolve(PercentHttp.POST_REQ_CLICK), form);
            yield return www;

            if (PercentHttp.isRequestError(www))
                Logger.error("Report click FAIL. " + www.error);
            else
                Logger.info("Reported click to game " + toId + ".");
            www.Dispose();
        }
    }
}

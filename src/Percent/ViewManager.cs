/*
 * Holds the overlay's RawImages and the counts that TextureLoader uses to size its work.
 * VALUE_NUM_OF_LOAD_TEXTURE must stay equal to 3 plus VALUE_NUM_OF_SUB, and sub needs at least
 * VALUE_NUM_OF_SUB entries. On Awake the background stops catching raycasts, so the overlay does
 * not block touches while nothing is shown. showTexture makes every image and button visible and
 * turns background raycasts back on, so the overlay takes touches away from the UI beneath it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent
{
    public class ViewManager : MonoBehaviour
    {
        /// <summary>해더 영역의 이미지</summary>
        public RawImage title;
        /// <summary>메인 이미지</summary>
        public RawImage main;
        /// <summary>서브 타이틀 영역의 이미지</summary>
        public RawImage subTitle;
        /// <summary>서브 이미지</summary>
        public RawImage[] sub;

        // 광고 화면 전면 배경 이미지
        public RawImage background;
        // Default UI Button
        public RawImage[] buttons;

        // 서브 뷰 개수 (정책 변경 - 4개)
        internal static int VALUE_NUM_OF_SUB = 4;
        // 텍스쳐 이미지 개수 (header 1개, main 1개, subTitle 1개, sub 4개)
        internal static int VALUE_NUM_OF_LOAD_TEXTURE = 7;

        void Awake()
        {
            enableNonCrossMarketingUI();
        }

        /// <summary>이미지 텍스쳐를 화면에 표시하는 메소드.</summary>
        internal void showTexture()
        {
            // 이미지 텍스쳐의 Color 투명하게 설정되어 있던 것을 처리함.
            title.color = Color.white;
            // White with full alpha leaves each texture's own colors unchanged.
            main.color = Color.white;
            subTitle.color = Color.white;
            for (int i = 0; i < sub.Length; i++)
            {
                sub[i].color = Color.white;
            }
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].color = Color.white;
            }
            // Runs after the images are made visible, so input is blocked only once the overlay
            // can be seen.
            disableNonCrossMarketingUI();
        }

        /// <summary>전면 광고 화면을 활성화 하는 메소드.</summary>
        internal void enableNonCrossMarketingUI()
        {
            // FullscreenMask - 배경 이미지
            // 광고 화면의 상호작용 비활성화
            background.raycastTarget = false;
        }

        /// <summary>전면 광고 화면의 상호작용을 비활성화 하는 메소드.</summary>
        private void disableNonCrossMarketingUI()
        {
            background.raycastTarget = true;
        }
    }
}

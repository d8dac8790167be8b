/*
 * One promoted game from the marketing data: its game ID, store address, main image URL and icon URL.
 */
namespace Percent
{
    /// <summary>광고 게임 정보</summary>
    public class MarketData
    {
        public int gameId;
        public string storeUrl;
        public string imageUrl;
        public string iconUrl;
    }
}

/// <summary>
/// T2DSpriteFrames ids of the coin shop, by the names of its art.
/// </summary>
public enum Spr
{
	ShopCategoryPanel = T2DSpriteFrames.ShopContainer,
	CoinShopCloseButton = T2DSpriteFrames.CloseButton,
	CoinShop25off = T2DSpriteFrames.StickerSale25,
	CoinShop50off = T2DSpriteFrames.StickerSale50,
	StarsUI2xIcon = T2DSpriteFrames.CoinDoublerButton,
	CoinShopIcon = T2DSpriteFrames.BuyCoinsButton,
	StarsUIleftBack = T2DSpriteFrames.AddCoinsButtonBackground,
	StarsUImiddleBack = T2DSpriteFrames.CoinsTextBackground,
	StarsUIrightBack = T2DSpriteFrames.AddCoinsCoinBackground
}

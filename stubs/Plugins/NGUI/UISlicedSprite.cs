// Stand-in for NGUI's UISlicedSprite: a nine-sliced UISprite. Nothing is drawn, so it is a
// UISprite by another name.
public class UISlicedSprite : UISprite
{
}

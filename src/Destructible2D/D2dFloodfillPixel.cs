namespace Destructible2D
{
	// Pixel position used in floodfill struct
	public struct D2dFloodfillPixel
	{
		public int X;
		public int Y;
	}
}

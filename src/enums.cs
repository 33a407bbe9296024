/// <summary>
/// Shared enumerations of the 2D layer.
/// </summary>
public class enums
{
	/// <summary>
	/// The point of an item that its Position names.
	/// </summary>
	public enum _ORIGIN
	{
		TopLeft,
		TopCenter,
		TopRight,
		LeftCenter,
		Center,
		RightCenter,
		BottomLeft,
		BottomCenter,
		BottomRight
	};

	/// <summary>
	/// What an animation graph drives: Fade the alpha, Scale the scale, Rotation the angle in
	/// degrees and Position the transform offset.
	/// </summary>
	public enum _TRANSFORM
	{
		Fade,
		Scale,
		Rotation,
		Position
	};

	public enum _DIRECTION
	{
		Horz,
		Vertical
	};
}

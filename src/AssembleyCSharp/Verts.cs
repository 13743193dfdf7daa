/*
 * Groups four Vert values named for upper, lower, left, right corners.
 */
namespace AssembleyCSharp
{
	public struct Verts
	{
		public Vert UpperL;

		public Vert UpperR;

		public Vert LowerL;

		public Vert LowerR;
	}
}

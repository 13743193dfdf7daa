/*
 * Four float fields per vertex; Verts groups four of these.
 */
namespace AssembleyCSharp
{
	public struct Vert
	{
		public float tu;

		public float tv;

		public float x;

		public float y;
	}
}

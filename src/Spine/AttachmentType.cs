namespace Spine
{
	/// <summary>
	/// Names the seven attachment kinds, including linked meshes and clipping.
	/// </summary>
	public enum AttachmentType
	{
		Region, Boundingbox, Mesh, Linkedmesh, Path, Point, Clipping
	}
}

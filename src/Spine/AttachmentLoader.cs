/*
 * One factory method per attachment kind, each given the owning skin and a name; only the region
 * and mesh factories also receive a path.
 */
using System;

namespace Spine
{
	public interface AttachmentLoader
	{
		RegionAttachment NewRegionAttachment (Skin skin, String name, String path);
		MeshAttachment NewMeshAttachment (Skin skin, String name, String path);
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, String name);
		PathAttachment NewPathAttachment (Skin skin, String name);
		PointAttachment NewPointAttachment (Skin skin, String name);
		ClippingAttachment NewClippingAttachment (Skin skin, String name);
	}
}

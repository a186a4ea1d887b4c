using System;
using UnityEngine;

[Serializable]
public class ObliqueNear : MonoBehaviour
{
	//Plane object to derive near clip plane from
	public Transform plane;

	//this function is called to calculate the "oblique" matrix which slants our near clip plane
	public virtual Matrix4x4 CalculateObliqueMatrix( Matrix4x4 projection, Vector4 clipPlane  )
	{
		// q is the frustum corner picked by the signs of the plane's x and y, brought back into
		// camera space.
		var q = projection.inverse*new Vector4(Mathf.Sign(clipPlane.x),Mathf.Sign(clipPlane.y),1f,1f);
		//Calculate scaled plane
		var c = clipPlane*(2.0f/Vector4.Dot(clipPlane,q));
		//Replace third row of the projection matrix
		projection[2] = c.x-projection[3];
		// Matrix4x4 indexing is column-major, so indices 2, 6, 10 and 14 form the third row.
		projection[6] = c.y-projection[7];
		projection[10] = c.z-projection[11];
		projection[14] = c.w-projection[15];
		return projection;
	}

	//called right before the camera culls and renders the scene
	public virtual void  OnPreCull ()
	{
		//get the camera's projection matrix
		var projection = camera.projectionMatrix;
		//get the camera's world to camera matrix
		var worldToCamera = camera.worldToCameraMatrix;
		//derive the plane's position in camera space
		var posClip = worldToCamera.MultiplyPoint(plane.position);
		//derive the right vector for our plane
		var normal = worldToCamera.MultiplyVector(-Vector3.up);
		// The normal is always world down, so the plane object's rotation is ignored and only its
		// position is used.
		normal.Normalize();//a little expensive but it fixes some distortion
		//derive a vector4 from our normal and our position. Note that our normal and position are not normally stored as vector4s
		//but rather something like a quaternion (rotation) and a vector3 (position)
		var clipPlane = (Vector4)(normal);
		// w is set so the plane passes through the plane object's position.
		clipPlane.w = -Vector3.Dot(normal,posClip);
		//derive our new "oblique" projection matrix, and assign it to the camera
		camera.projectionMatrix = CalculateObliqueMatrix(projection,clipPlane);
	}

	public virtual void Main()
	{
	}
}

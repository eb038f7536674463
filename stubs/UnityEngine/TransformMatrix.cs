// Stand-in for UnityEngine.Transform's matrices: localToWorldMatrix and worldToLocalMatrix built from the local poses up the hierarchy.
namespace UnityEngine
{
	public partial class Transform
	{
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent == null ? local : parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}
	}
}

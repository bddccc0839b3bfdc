// Stand-in for the BG Curve asset's BGCcCursorChangeLinear (with the curve and the cursor-follower it
// drives): while enabled it moves a cursor along a path at a set speed, keeps the target object on the
// cursor and reports Stopped once the cursor is at the path's end. The path is a polyline through
// the _points transforms, in order.
using UnityEngine;

namespace BansheeGz.BGSpline.Components
{
	public class BGCcCursorChangeLinear : MonoBehaviour
	{
		[SerializeField] private Transform[] _points;
		[SerializeField] private float _speed = 1f;
		[SerializeField] private Transform _target;

		/// <summary>Distance of the cursor from the path's start.</summary>
		private float _distance;

		/// <summary>True once the cursor has reached the end of the path.</summary>
		public bool Stopped { get; set; }

		private void Update()
		{
			if (Stopped) return;

			_distance += _speed * Time.deltaTime;

			float left = _distance;
			Vector3 position = _points[0].position;
			Stopped = true;

			for (int i = 1; i < _points.Length; i++)
			{
				Vector3 from = _points[i - 1].position;
				Vector3 to = _points[i].position;
				float length = Vector3.Distance(from, to);

				if (left < length)
				{
					position = Vector3.Lerp(from, to, left / length);
					Stopped = false;
					break;
				}

				left -= length;
				position = to;
			}

			_target.position = position;
		}
	}
}

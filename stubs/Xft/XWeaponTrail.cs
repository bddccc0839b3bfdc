// Stand-in for the Xft weapon trail asset's XWeaponTrail: it keeps only the trail's state (on, fading,
// off) and the object that stands for the trail mesh; nothing is drawn.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		/// <summary>The trail mesh's object, made by Init.</summary>
		public GameObject MeshObj;

		private bool _activated;
		private bool _fading;
		private float _fadeTimeLeft;

		public void Init()
		{
			if (MeshObj == null)
			{
				MeshObj = new GameObject(name + " trail mesh");
				MeshObj.transform.SetParent(transform, false);
			}
		}

		public void Activate()
		{
			_activated = true;
			_fading = false;
		}

		public void Deactivate()
		{
			_activated = false;
			_fading = false;
		}

		/// <summary>The trail fades out and switches off after fadeTime seconds.</summary>
		public void StopSmoothly(float fadeTime)
		{
			if (!_activated) return;

			_fading = true;
			_fadeTimeLeft = fadeTime;
		}

		private void Update()
		{
			if (!_fading) return;

			_fadeTimeLeft -= Time.deltaTime;

			if (_fadeTimeLeft <= 0f)
			{
				Deactivate();
			}
		}
	}
}

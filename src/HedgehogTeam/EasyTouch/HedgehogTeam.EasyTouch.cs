/*
 * Pairs a Unity camera with a flag marking whether it is a GUI camera, in a serializable form.
 */
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	[Serializable]
	public class ECamera
	{
		public ECamera(Camera cam, bool gui)
		{
			this.camera = cam;
			this.guiCamera = gui;
		}

		public Camera camera;

		public bool guiCamera;
	}
}

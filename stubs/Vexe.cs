// Plain stand-in for the Vexe inspector framework's runtime types: BaseBehaviour is a plain
// MonoBehaviour, fSlider only marks a field for the editor.
using System;
using UnityEngine;

namespace Vexe.Runtime.Types
{
	public class BaseBehaviour : MonoBehaviour { }

	[AttributeUsage(AttributeTargets.Field)]
	public class fSlider : Attribute
	{
		public fSlider(float left, float right) { }
	}
}

namespace UnityEngine.Serialization
{
	// Only the namespace is used by the game's scripts.
	class Namespace { }
}

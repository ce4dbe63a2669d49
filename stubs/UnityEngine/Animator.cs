// Stand-in for Unity's Animator: it keeps the state last played and the bools set; nothing is evaluated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Avatar : Object
	{
		public bool isHuman;
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		internal string state;
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public Avatar avatar;
		public RuntimeAnimatorController runtimeAnimatorController;

		public void Play(string stateName) { state = stateName; }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}
}

using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
[Serializable]
public class Taunt : MonoBehaviour {

	public virtual void Main () {}
}

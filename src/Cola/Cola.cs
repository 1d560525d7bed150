/*
 * Declares a Guid-keyed double value, a Vector2 drag callback and three button types.
 */
using System;
using UnityEngine;

namespace Cola
{
	public interface IValue
	{
		Guid Guid { get; }
		double Value { get; set; }
	}

	public interface IOnDragging
	{
		void OnDragging(Vector2 position);
	}

	public enum ButtonType
	{
		Click,
		Toggle,
		Push
	}
}

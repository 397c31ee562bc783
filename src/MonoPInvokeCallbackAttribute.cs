/*
 * Marker attribute that takes a type argument; the constructor keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute(Type type) {
	}
}

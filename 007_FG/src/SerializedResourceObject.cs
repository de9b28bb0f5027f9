/*
 * Holds a resource path that Unity serializes through a private field and exposes read-only as
 * Path. The generic subclass limits the target to a UnityEngine.Object type, and the concrete
 * GameObject and Texture forms fix that type for use as serialized fields.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class SerializedResourceObject : ISerializationCallbackReceiver
{
	private const string ResourcesFolder = "Resources";

	[SerializeField]
	private string _resourcePath;

	public string Path => _resourcePath;

	public void OnValidate()
	{
	}

	public void OnBeforeSerialize()
	{
	}

	public void OnAfterDeserialize()
	{
	}
}

[Serializable]
public class SerializedResourceObject<T> : SerializedResourceObject where T : UnityEngine.Object
{
}
[Serializable]
public class SerializedResourceGameObject : SerializedResourceObject<GameObject>
{
}
[Serializable]
public class SerializedResourceTexture : SerializedResourceObject<Texture>
{
}

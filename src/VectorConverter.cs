/*
 * Converts Vector2, Vector3 and Vector4 to and from dictionaries keyed by component name x, y, z
 * and w, using only as many keys as the type has. Both directions branch on the requested type.
 * Any other type throws NotImplementedException, matching the set of types CanConvert accepts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class VectorConverter : JsonConverter
{
	public VectorConverter()
	{}

    public override bool CanConvert(Type type)
    {
        return type == typeof(Vector2) ||
               type == typeof(Vector3) ||
               type == typeof(Vector4);
    }


    /// <summary>
    /// The branch is chosen by the requested type, not by the keys present. Reading a Vector2 from
    /// {x, y, z} ignores z, and a missing required key throws KeyNotFoundException.
    /// </summary>
    public override object ReadJson(Type type, Dictionary<string, object> values)
    {
        if (type == typeof(Vector2))
        {
            return new Vector2
            (
            CastFloat(values["x"]),
            CastFloat(values["y"])
            );
        }

        if (type == typeof(Vector3))
        {
            return new Vector3
            (
            CastFloat(values["x"]),
            CastFloat(values["y"]),
            CastFloat(values["z"])
            );
        }
        
        if (type == typeof(Vector4))
        {
			return new Vector4
			(
			CastFloat(values["x"]),
			CastFloat(values["y"]),
			CastFloat(values["z"]),
			CastFloat(values["w"])
			);
        }

        throw new NotImplementedException("Can only read Vector2,3,4. Not objects of type " + type);
    }


    /// <summary>
    /// The type argument decides both the branch and the unboxing cast. A Vector3 passed with type
    /// Vector2 therefore throws InvalidCastException.
    /// </summary>
    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        if (type == typeof(Vector2))
        {
            Vector2 vector = (Vector2)value;

            Dictionary<string, object> result =
                new Dictionary<string, object>();

            result.Add("x", vector.x);
            result.Add("y", vector.y);

            return result;
        }
        
        if (type == typeof(Vector3))
        {
            Vector3 vector = (Vector3)value;

            Dictionary<string, object> result =
                new Dictionary<string, object>();

            result.Add("x", vector.x);
            result.Add("y", vector.y);
            result.Add("z", vector.z);

            return result;
        }
        
        if (type == typeof(Vector4))
        {
			Vector4 vector = (Vector4)value;
			
			Dictionary<string, object> result =
				new Dictionary<string, object>();
			
			result.Add("x", vector.x);
			result.Add("y", vector.y);
			result.Add("z", vector.z);
			result.Add("w", vector.w);
			
			return result;
        }

        // Reached only for types outside Vector2, Vector3 and Vector4.
        throw new NotImplementedException("Can only write Vector2,3,4. Not objects of type " + type);
    }
}

/*
 * Converts a UnityEngine Bounds to and from a flat JsonFx dictionary of six numbers. The center is
 * stored under cx, cy, cz and the extents, which are half the size, under ex, ey, ez. WriteJson
 * emits exactly the keys that ReadJson reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class BoundsConverter : JsonConverter
{
    public BoundsConverter() { }

    public override bool CanConvert(Type type)
    {
        return type == typeof(Bounds);
    }

    public override object ReadJson(Type objectType, Dictionary<string, object> values)
    {
        // Any missing one of the six keys makes the dictionary indexer throw KeyNotFoundException.
        Bounds newValue = new Bounds();
        newValue.center = new Vector3
        (
            CastFloat(values["cx"]),
            CastFloat(values["cy"]),
            CastFloat(values["cz"])
        );

        newValue.extents = new Vector3
        (
            CastFloat(values["ex"]),
            CastFloat(values["ey"]),
            CastFloat(values["ez"])
        );
        return newValue;
    }

    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        Bounds b = (Bounds)value;
        Dictionary<string, object> result = new Dictionary<string, object>();
        result.Add("cx", b.center.x);
        result.Add("cy", b.center.y);
        result.Add("cz", b.center.z);
        result.Add("ex", b.extents.x);
        result.Add("ey", b.extents.y);
        result.Add("ez", b.extents.z);
        return result;
    }
}

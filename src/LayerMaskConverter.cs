/*
 * Converts a LayerMask to and from a one-entry dictionary whose "value" key holds the mask's
 * integer bits. It relies on LayerMask's implicit int conversions in both directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class LayerMaskConverter : JsonConverter
{
    public LayerMaskConverter() { }


    public override bool CanConvert(Type type)
    {
        return type == typeof(LayerMask);
    }


    public override object ReadJson(Type type, Dictionary<string, object> values)
    {
        // The (int) cast unboxes, so the stored object must be a boxed int; any other numeric type
        // throws InvalidCastException.
        return (LayerMask)((int)values["value"]);
    }

    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result.Add("value", ((LayerMask)value).value);
        return result;
    }
}

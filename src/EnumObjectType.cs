/// <summary>
/// What a scene object is built from: a prefab, a 3D text style, an experiment, or an explosive model.
/// </summary>
public enum EnumObjectType
{
	COMMONOBJECT,
	TEXT,
	EXPERIMENT,
	EXPLOSIVE
}

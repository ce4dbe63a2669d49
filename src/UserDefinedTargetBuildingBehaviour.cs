using UnityEngine;

/// <summary>
/// Concrete user-defined target builder; adds nothing to its abstract base.
/// </summary>
public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{
}

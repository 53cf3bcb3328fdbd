using System;

namespace SnapSetup
{
    /// <summary>
    /// Feature bits of the install code. Each bit indexes Utils._spaceRequired by its position.
    /// </summary>
    [Flags]
    public enum FeatureList
    {
        CJ = 1,
        CRG = 2,
        BDL = 64
    }
}

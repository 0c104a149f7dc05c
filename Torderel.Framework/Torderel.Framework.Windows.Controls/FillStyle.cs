namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How an area (a chart series or point) is filled: solid, or with one of the hatch patterns of
    ///     <see cref="System.Drawing.Drawing2D.HatchStyle"/> (same names). Chart descriptions name it in their
    ///     Hatch attribute.
    /// </summary>
    public enum FillStyle
    {
        /// <summary>The default fill.</summary>
        Default,

        /// <summary>No fill.</summary>
        None,

        /// <summary>A solid fill.</summary>
        Solid,

        /// <summary>The hatch pattern Horizontal.</summary>
        Horizontal,

        /// <summary>The hatch pattern Vertical.</summary>
        Vertical,

        /// <summary>The hatch pattern ForwardDiagonal.</summary>
        ForwardDiagonal,

        /// <summary>The hatch pattern BackwardDiagonal.</summary>
        BackwardDiagonal,

        /// <summary>The hatch pattern Cross.</summary>
        Cross,

        /// <summary>The hatch pattern LargeGrid (drawn like Cross).</summary>
        LargeGrid,

        /// <summary>The hatch pattern DiagonalCross.</summary>
        DiagonalCross,

        /// <summary>The hatch pattern Percent05.</summary>
        Percent05,

        /// <summary>The hatch pattern Percent10.</summary>
        Percent10,

        /// <summary>The hatch pattern Percent20.</summary>
        Percent20,

        /// <summary>The hatch pattern Percent25.</summary>
        Percent25,

        /// <summary>The hatch pattern Percent30.</summary>
        Percent30,

        /// <summary>The hatch pattern Percent40.</summary>
        Percent40,

        /// <summary>The hatch pattern Percent50.</summary>
        Percent50,

        /// <summary>The hatch pattern Percent60.</summary>
        Percent60,

        /// <summary>The hatch pattern Percent70.</summary>
        Percent70,

        /// <summary>The hatch pattern Percent75.</summary>
        Percent75,

        /// <summary>The hatch pattern Percent80.</summary>
        Percent80,

        /// <summary>The hatch pattern Percent90.</summary>
        Percent90,

        /// <summary>The hatch pattern LightDownwardDiagonal.</summary>
        LightDownwardDiagonal,

        /// <summary>The hatch pattern LightUpwardDiagonal.</summary>
        LightUpwardDiagonal,

        /// <summary>The hatch pattern DarkDownwardDiagonal.</summary>
        DarkDownwardDiagonal,

        /// <summary>The hatch pattern DarkUpwardDiagonal.</summary>
        DarkUpwardDiagonal,

        /// <summary>The hatch pattern WideDownwardDiagonal.</summary>
        WideDownwardDiagonal,

        /// <summary>The hatch pattern WideUpwardDiagonal.</summary>
        WideUpwardDiagonal,

        /// <summary>The hatch pattern LightVertical.</summary>
        LightVertical,

        /// <summary>The hatch pattern LightHorizontal.</summary>
        LightHorizontal,

        /// <summary>The hatch pattern NarrowVertical.</summary>
        NarrowVertical,

        /// <summary>The hatch pattern NarrowHorizontal.</summary>
        NarrowHorizontal,

        /// <summary>The hatch pattern DarkVertical.</summary>
        DarkVertical,

        /// <summary>The hatch pattern DarkHorizontal.</summary>
        DarkHorizontal,

        /// <summary>The hatch pattern DashedDownwardDiagonal.</summary>
        DashedDownwardDiagonal,

        /// <summary>The hatch pattern DashedUpwardDiagonal.</summary>
        DashedUpwardDiagonal,

        /// <summary>The hatch pattern DashedHorizontal.</summary>
        DashedHorizontal,

        /// <summary>The hatch pattern DashedVertical.</summary>
        DashedVertical,

        /// <summary>The hatch pattern SmallConfetti.</summary>
        SmallConfetti,

        /// <summary>The hatch pattern LargeConfetti.</summary>
        LargeConfetti,

        /// <summary>The hatch pattern ZigZag.</summary>
        ZigZag,

        /// <summary>The hatch pattern Wave.</summary>
        Wave,

        /// <summary>The hatch pattern DiagonalBrick.</summary>
        DiagonalBrick,

        /// <summary>The hatch pattern HorizontalBrick.</summary>
        HorizontalBrick,

        /// <summary>The hatch pattern Weave.</summary>
        Weave,

        /// <summary>The hatch pattern Plaid.</summary>
        Plaid,

        /// <summary>The hatch pattern Divot.</summary>
        Divot,

        /// <summary>The hatch pattern DottedGrid.</summary>
        DottedGrid,

        /// <summary>The hatch pattern DottedDiamond.</summary>
        DottedDiamond,

        /// <summary>The hatch pattern Shingle.</summary>
        Shingle,

        /// <summary>The hatch pattern Trellis.</summary>
        Trellis,

        /// <summary>The hatch pattern Sphere.</summary>
        Sphere,

        /// <summary>The hatch pattern SmallGrid.</summary>
        SmallGrid,

        /// <summary>The hatch pattern SmallCheckerBoard.</summary>
        SmallCheckerBoard,

        /// <summary>The hatch pattern LargeCheckerBoard.</summary>
        LargeCheckerBoard,

        /// <summary>The hatch pattern OutlinedDiamond.</summary>
        OutlinedDiamond,

        /// <summary>The hatch pattern SolidDiamond.</summary>
        SolidDiamond
    }
}

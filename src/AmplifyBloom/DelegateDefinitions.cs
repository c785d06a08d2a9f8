using System;

/// <summary>
/// A delegate representing a callback executed when an operation has been completed.
/// </summary>
public delegate void Callback();

/// <summary>
/// A delegate representing a callback executed when an operation has been completed.
/// </summary>
/// <typeparam name="T">A type representing the result of the operation.</typeparam>
/// <param name="arg1">An instance representing the result of the operation.</param>
public delegate void Callback<T>(T arg1);

/// <summary>
/// A delegate representing a callback executed when an operation has been completed.
/// </summary>
/// <typeparam name="T">A type representing the result of the operation.</typeparam>
/// <typeparam name="U">Another type representing the result of the operation.</typeparam>
/// <param name="arg1">An instance representing the result of the operation.</param>
/// <param name="arg2">Another instance representing the result of the operation.</param>
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>
/// A delegate representing a callback executed when an operation has been completed.
/// </summary>
/// <typeparam name="T">A type representing the result of the operation.</typeparam>
/// <typeparam name="U">Another type representing the result of the operation.</typeparam>
/// <typeparam name="V">Another type representing the result of the operation.</typeparam>
/// <param name="arg1">An instance representing the result of the operation.</param>
/// <param name="arg2">Another instance representing the result of the operation.</param>
/// <param name="arg3">Yet another instance representing the result of the operation.</param>
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

namespace AmplifyBloom
{
	/// <summary>
	/// Unity serializes enum fields by their integer value, so reordering or inserting members
	/// changes saved settings. None is 0, the default for a new field.
	/// </summary>
	public enum DebugToScreenEnum
	{
		None,
		Bloom,
		MainThreshold,
		FeaturesThreshold,
		TemporalFilter,
		BokehFilter,
		LensFlare,
		LensGlare,
		LensDirt,
		LensStarburst
	}
}

namespace AmplifyBloom
{
	public enum MainThresholdSizeEnum
	{
		Full,
		Half,
		Quarter
	}
}

namespace AmplifyBloom
{
	public enum UpscaleQualityEnum
	{
		Realistic,
		Natural
	}
}

namespace AmplifyBloom
{
	public enum ApertureShape
	{
		Square,
		Hexagon,
		Octagon
	}
}

namespace AmplifyBloom
{
	/// <summary>
	/// Custom is last, at 9; adding a member before it shifts its stored value.
	/// </summary>
	public enum GlareLibType
	{
		CheapLens,
		CrossScreen,
		CrossScreenSpectral,
		SnowCross,
		SnowCrossSpectral,
		SunnyCross,
		SunnyCrossSpectral,
		VerticalSlits,
		HorizontalSlits,
		Custom
	}
}

namespace AmplifyBloom
{
	public enum StarLibType
	{
		Cross,
		Cross_Filter,
		Snow_Cross,
		Vertical,
		Sunny_Cross
	}
}

namespace AmplifyBloom
{
	/// <summary>
	/// This LogType shares its name with UnityEngine.LogType, so a file importing both namespaces
	/// must qualify it. Normal is set to 0 explicitly.
	/// </summary>
	public enum LogType 
	{
		Normal = 0,
		Warning,
		Error
	}
}

namespace AmplifyBloom
{
	/// <summary>
	/// Internal, so only code in the same assembly can implement or call it.
	/// </summary>
	internal interface IAmplifyItem
	{
		void Destroy();
	}
}

namespace AmplifyBloom
{
	public enum PrecisionModes
	{
		Low,
		High
	}
}

namespace AmplifyBloom
{
	public enum DemoUIElementAction
	{
		Press,
		Slide
	}
}

namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}

namespace AmplifyColor
{
	/// <summary>
	/// Disabled is 0, so a new field starts with tonemapping off.
	/// </summary>
	public enum Tonemapping
	{
		Disabled,
		Photographic,
		FilmicHable,
		FilmicACES
	}
}

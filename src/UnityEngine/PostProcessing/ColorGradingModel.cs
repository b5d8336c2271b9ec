/*
 * Holds the color grading configuration as nested serializable structs, each with a static
 * defaultSettings that builds its starting value. Settings gathers the tonemapping, basic, channel
 * mixer, color wheel and curves groups, and builds its default from each group's default. The
 * model keeps one Settings value, filled with those defaults on construction and again by Reset.
 */
using System;
using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public partial class ColorGradingModel : PostProcessingModel
    {
        public enum Tonemapper
        {
            None,
            ACES,
            Neutral
        }

        /// <summary>
        /// Pairs with ColorWheelsSettings, which stores both a log and a linear wheel set alongside
        /// this mode.
        /// </summary>
        public enum ColorWheelMode
        {
            Linear,
            Log
        }

        [Serializable]
        public struct TonemappingSettings
        {
            public Tonemapper tonemapper;

            /// <summary>
            /// Each defaultSettings getter builds a fresh struct on every call, so a caller may
            /// change the returned copy without affecting later defaults.
            /// </summary>
            public static TonemappingSettings defaultSettings
            {
                get
                {
                    return new TonemappingSettings
                    {
                        tonemapper = Tonemapper.Neutral
                    };
                }
            }
        }

        [Serializable]
        public struct BasicSettings
        {
            public float postExposure;
            public float temperature;
            public float tint;
            public float hueShift;
            public float saturation;
            public float contrast;

            public static BasicSettings defaultSettings
            {
                get
                {
                    // Every basic control starts at 0 except saturation and contrast, which start
                    // at 1.
                    return new BasicSettings
                    {
                        postExposure = 0f,
                        temperature = 0f,
                        tint = 0f,
                        hueShift = 0f,
                        saturation = 1f,
                        contrast = 1f
                    };
                }
            }
        }

        // Curves stay at identity: the game sets none
        [Serializable]
        public struct CurvesSettings
        {
            public static CurvesSettings defaultSettings
            {
                get
                {
                    // CurvesSettings has no fields, so its default is simply the zero-initialised
                    // struct.
                    return new CurvesSettings();
                }
            }
        }

        [Serializable]
        public partial struct ChannelMixerSettings
        {
            public Vector3 red;
            public Vector3 green;
            public Vector3 blue;
            public int currentEditingChannel;

            public static ChannelMixerSettings defaultSettings
            {
                get
                {
                    // Identity rows: red takes (1, 0, 0), green (0, 1, 0) and blue (0, 0, 1),
                    // which together form a 3x3 identity matrix.
                    return new ChannelMixerSettings
                    {
                        red = new Vector3(1f, 0f, 0f),
                        green = new Vector3(0f, 1f, 0f),
                        blue = new Vector3(0f, 0f, 1f),
                        currentEditingChannel = 0
                    };
                }
            }
        }

        [Serializable]
        public partial struct LogWheelsSettings
        {
            public Color slope;
            public Color power;
            public Color offset;

            public static LogWheelsSettings defaultSettings
            {
                get
                {
                    // Color.clear is (0, 0, 0, 0), so all three log wheels start fully zero, alpha
                    // included.
                    return new LogWheelsSettings
                    {
                        slope = Color.clear,
                        power = Color.clear,
                        offset = Color.clear
                    };
                }
            }
        }
        
        [Serializable]
        public partial struct LinearWheelsSettings
        {
            public Color lift;
            public Color gamma;
            public Color gain;

            public static LinearWheelsSettings defaultSettings
            {
                get
                {
                    // The linear wheels likewise start at Color.clear.
                    return new LinearWheelsSettings
                    {
                        lift = Color.clear,
                        gamma = Color.clear,
                        gain = Color.clear
                    };
                }
            }
        }
        
        [Serializable]
        public partial struct ColorWheelsSettings
        {
            public ColorWheelMode mode;
            public LogWheelsSettings log;
            public LinearWheelsSettings linear;

            public static ColorWheelsSettings defaultSettings
            {
                get
                {
                    // Defaults to Log mode but still fills the linear set, so switching the mode
                    // later finds initialised values.
                    return new ColorWheelsSettings
                    {
                        mode = ColorWheelMode.Log,
                        log = LogWheelsSettings.defaultSettings,
                        linear = LinearWheelsSettings.defaultSettings
                    };
                }
            }
        }

        [Serializable]
        public partial struct Settings
        {
            /// <summary>
            /// Each group is a struct, so assigning a Settings value copies every group by value.
            /// </summary>
            public TonemappingSettings tonemapping;
            public BasicSettings basic;
            public ChannelMixerSettings channelMixer;
            public ColorWheelsSettings colorWheels;
            public CurvesSettings curves;

            public static Settings defaultSettings
            {
                get
                {
                    // Builds the whole default from the per-group defaults, so changing one
                    // group's default also changes this one.
                    return new Settings
                    {
                        tonemapping = TonemappingSettings.defaultSettings,
                        basic = BasicSettings.defaultSettings,
                        channelMixer = ChannelMixerSettings.defaultSettings,
                        colorWheels = ColorWheelsSettings.defaultSettings,
                        curves = CurvesSettings.defaultSettings
                    };
                }
            }
        }

        /// <summary>
        /// Set at construction; Reset below restores the same value, replacing every edited group
        /// at once.
        /// </summary>
        public Settings settings = Settings.defaultSettings;

        public override void Reset()
        {
            settings = Settings.defaultSettings;
        }

    }
}

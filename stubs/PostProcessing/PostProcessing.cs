// Stand-in for Unity's post-processing package: a profile holding effect settings whose values the
// scripts set. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class FloatParameter
    {
        public float value;

        /// <summary>
        /// Only sets the value. The package's Override also switches the parameter's override state
        /// on.
        /// </summary>
        public void Override(float x) => value = x;

        public static implicit operator float(FloatParameter parameter) => parameter.value;
    }

    public class PostProcessEffectSettings
    {
        public bool active = true;
    }

    public class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter();
        public FloatParameter aperture = new FloatParameter();
        public FloatParameter focalLength = new FloatParameter();
    }

    public class LensDistortion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
        public FloatParameter scale = new FloatParameter();
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter hueShift = new FloatParameter();
        public FloatParameter postExposure = new FloatParameter();
        public FloatParameter saturation = new FloatParameter();
        public FloatParameter contrast = new FloatParameter();
    }

    public class Bloom : PostProcessEffectSettings
    {
        public FloatParameter diffusion = new FloatParameter();
    }

    public class PostProcessProfile
    {
        readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>
        /// Adding a type the profile already holds adds a second copy here, whereas the package
        /// throws.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            T effect = new T();
            settings.Add(effect);
            return effect;
        }

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting != null;
        }
    }
}

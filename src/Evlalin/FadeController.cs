/*
 * Draws a full-screen overlay in one colour whose opacity changes over time. Fade builds a 1x1
 * texture of the colour and restarts the timer, and Update moves _percentFade from 0 to 1 over the
 * given seconds. The overlay is drawn in OnRenderObject for the main camera or for cameras of a
 * chosen depth, or in OnGUI in All mode. It stays drawn at its final level after the fade ends, so
 * an Out fade keeps the screen covered until the next Fade call.
 */
using UnityEngine;

namespace Evlalin
{
    public class FadeController : MonoBehaviour
    {
        private const float defaultFadeTime = 0.2f;
        private const int guiDepth = -10;

        private Texture _image = null;
        private bool _isFade = false;
        private Type _type = Type.None;
        private float _timeMax = 0.0f;
        private float _time = 0.0f;
        private float _percentFade = 0.0f;
        private Mode _mode = Mode.MainCamera;
        private int _fadeDepth = 0;

        private Color _imageOpaqueColor = Color.white;
        private Color _imageClearColor = new Color(1, 1, 1, 0);

        public enum Type
        {
            None,
            In,  // not transparent -> transparent
            Out, // transparent -> not transparent
        }

        public enum Mode
        {
            All,
            MainCamera,
            ByDepth
        }

        /// <summary>
        /// In runs the percentage backwards. For example, 0.05 s into the default 0.2 s fade the
        /// percentage is 0.25, so In shows 0.75 and Out shows 0.25.
        /// </summary>
        float showingPercent
        {
            get
            {
                return (_type == Type.In) ? (1.0f - _percentFade) : _percentFade;
            }
        }

        public static float GetDefaultFadeTime()
        {
            return defaultFadeTime;
        }

        void Awake()
        {

        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Nothing advances once a fade has finished or before the first Fade call.
            if (_type == Type.None || !_isFade)
                return;

            _time += Time.deltaTime;
            if (_time > _timeMax)
            {
                _time = _timeMax;
            }

            // The clamp above keeps the ratio at most 1, so the last frame reaches exactly the
            // final level.
            _percentFade = _time / _timeMax;

            if (_time >= _timeMax)
            {
                _isFade = false;
            }
        }

        void OnRenderObject()
        {
            if (_mode == Mode.MainCamera)
            {
                if (Camera.current == Camera.main && _image)
                {
                    Color color = Color.Lerp(_imageClearColor, _imageOpaqueColor, showingPercent);
                    // Graphics.DrawTexture treats 0.5 per channel as the neutral tint, so halving
                    // maps the full-strength colour onto that scale.
                    color.a *= 0.5f;
                    color.r *= 0.5f;
                    color.g *= 0.5f;
                    color.b *= 0.5f;

                    Graphics.DrawTexture(new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height), _image, new Rect(0, 0, 1, 1), 0, 0, Screen.width, Screen.height, color);

                }
            }
            else if (_mode == Mode.ByDepth)
            {
                // Draws only for cameras whose depth equals the value set by SetFadeDepth.
                if (Camera.current.depth == _fadeDepth && _image)
                {
                    Color color = Color.Lerp(_imageClearColor, _imageOpaqueColor, showingPercent);
                    color.a *= 0.5f;
                    color.r *= 0.5f;
                    color.g *= 0.5f;
                    color.b *= 0.5f;

                    Graphics.DrawTexture(new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height), _image, new Rect(0, 0, 1, 1), 0, 0, Screen.width, Screen.height, color);
                }
            }
        }

        void OnGUI()
        {
            if (_mode == Mode.All)
            {
                // Lower GUI.depth is drawn on top, so -10 places the overlay above GUI drawn at
                // the default depth.
                GUI.depth = guiDepth;

                if (_image)
                {
                    GUI.color = Color.Lerp(_imageClearColor, _imageOpaqueColor, showingPercent);
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _image);
                }
            }
        }

        public void Fade(Type type, float time = defaultFadeTime)
        {
            Fade(type, Color.black, time);
        }

        public void SetMode(Mode mode)
        {
            _mode = mode;

            // Leaving ByDepth resets the depth, so a later switch back needs SetFadeDepth again.
            if (mode != Mode.ByDepth)
            {
                _fadeDepth = 0;
            }
        }

        public void SetFadeDepth(int depth)
        {
            _fadeDepth = depth;
        }

        public void Fade(Type type, Color color, float time = defaultFadeTime)
        {
            // A new texture is built on each call, and Apply uploads the single pixel before it is
            // drawn.
            Texture2D tex = new Texture2D(1, 1);
            tex.SetPixel(0, 0, color);
            tex.Apply();
			
            _isFade        = true;
            _image         = tex;
            _type          = type;
            _timeMax       = time;
            _time          = 0.0f;
            _percentFade   = 0.0f;
        }

        public bool IsFade()
        {
            return _isFade;
        }
    }
}

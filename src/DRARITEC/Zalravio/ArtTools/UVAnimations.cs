/*
 * Plays a texture flipbook driven by a transform: the material's texture is scaled to one cell of
 * a grid, and each frame a value read from _animatedNode is turned into a cell index whose UV
 * offset is applied. UVAnimation reads local X position, and UVAnimationMulti overrides GetValue
 * to read a chosen position, rotation or scale axis. If _animatedNode is not set, Start logs an
 * error and both Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using DRARITEC.Unity;



namespace DRARITEC.Zalravio.ArtTools
{
    public class UVAnimation : MonoBehaviour
    {
        [SerializeField] private  int _gridWidth = 4;
        [SerializeField] private  int _gridHeight = 4;
        [SerializeField] private  float _posXScale = -100;
        [SerializeField] private  string _texture = "_MainTex";
        [SerializeField] protected Transform _animatedNode;
        [SerializeField] private int _indexOffset;

        private Vector2 _cellSize;
        private Material _material;
        private Vector2 _prevOffset;

        public void Start()
        {
            if(_animatedNode == null)
            {
                Debug.LogError("Animated node not set!", this);
                return;
            }

            _cellSize = new Vector2(1f / _gridWidth, 1f / _gridHeight);
            // Renderer.material returns a material instance owned by this renderer, so offset
            // changes affect only this object.
            _material = GetComponent<Renderer>().material;
            _material.SetTextureScale(_texture, _cellSize);
            _prevOffset = _material.GetTextureOffset(_texture);
        }

        public void Update()
        {
            if (_animatedNode == null)
            {
                return;
            }

            // The value is scaled, shifted by _indexOffset and rounded by adding 0.5 and
            // truncating: with the defaults on a 4 by 4 grid, a local X of -0.052 gives 5.2, index
            // 5, which is row 1, column 1, offset (0.25, 0.25). Truncation moves toward zero, so
            // negative results round differently from positive ones.
            var value_big = GetValue() * _posXScale;
            var index = (int)(_indexOffset + value_big + 0.5f);
            var _offset = GetCellOffset(index);

            // Offsets are multiples of the cell size, so any index change moves them by at least
            // one cell; the half-cell threshold skips SetTextureOffset when nothing changed and
            // ignores floating-point noise.
            if (_offset.x - _prevOffset.x > _cellSize.x * 0.5f ||
                _offset.x - _prevOffset.x < -_cellSize.x * 0.5f ||
                _offset.y - _prevOffset.y > _cellSize.y * 0.5f ||
                _offset.y - _prevOffset.y < -_cellSize.y * 0.5f)
            {
                _material.SetTextureOffset(_texture, _offset);
                _prevOffset = _offset;
            }
        }

        protected virtual float GetValue()
        {
            return _animatedNode.transform.localPosition.x;
        }

        /// <summary>
        /// Indexes count along rows of _gridWidth cells, and row 0 sits at UV y 0, the bottom of
        /// the texture: index 6 on a 4 by 4 grid is row 1, column 2, offset (0.5, 0.25). Indexes
        /// past the last cell give offsets of 1 or more.
        /// </summary>
        private Vector2 GetCellOffset(int cellIndex)
        {
            var row = cellIndex / _gridWidth;
            return new Vector2((cellIndex - row * _gridWidth) * _cellSize.x, row * _cellSize.y);
        }
    }

    class UVAnimationMulti : UVAnimation
    {
        [SerializeField] private AnimatedAttribute _attribute;

        /// <summary>
        /// Rotations are read from eulerAngles in degrees from 0 to 360, so _posXScale has to suit
        /// the chosen attribute's range. Any value outside the enum falls back to local X.
        /// </summary>
        protected override float GetValue()
        {
            switch (_attribute)
            {
                case AnimatedAttribute.TranslateX:
                    return _animatedNode.transform.localPosition.x;
                case AnimatedAttribute.TranslateY:
                    return _animatedNode.transform.localPosition.y;
                case AnimatedAttribute.TranslateZ:
                    return _animatedNode.transform.localPosition.z;
                case AnimatedAttribute.RotateX:
                    return _animatedNode.transform.localRotation.eulerAngles.x;
                case AnimatedAttribute.RotateY:
                    return _animatedNode.transform.localRotation.eulerAngles.y;
                case AnimatedAttribute.RotateZ:
                    return _animatedNode.transform.localRotation.eulerAngles.z;
                case AnimatedAttribute.ScaleX:
                    return _animatedNode.transform.localScale.x;
                case AnimatedAttribute.ScaleY:
                    return _animatedNode.transform.localScale.y;
                case AnimatedAttribute.ScaleZ:
                    return _animatedNode.transform.localScale.z;
                default:
                    return _animatedNode.transform.localPosition.x;
            }
        }

        public enum AnimatedAttribute
        {
            TranslateX,
            TranslateY,
            TranslateZ,
            RotateX,
            RotateY,
            RotateZ,
            ScaleX,
            ScaleY,
            ScaleZ
        }
    }
}

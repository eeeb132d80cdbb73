using UnityEngine;
using DG.Tweening;

/// <summary>
/// FileName:ToolEditDrag.cs
/// Time:2017/12/18
/// 让玩家可以编辑道具的工具
/// 侧边栏图片上添加SpriteDrag脚本，并将该脚本
/// 挂到onDragAction事件上
/// </summary>
public class ToolEditDrag : MonoBehaviour
{
    [SerializeField]
    public Camera _raycastCamera;

    [SerializeField]
    public LayerMask _dragRaycastMask = -1;

    private bool _isDown = false;

    public SpriteDrag _dragTarget;

    private bool _isDragging = false;
    private bool _isRotating = false;
    private bool _isScaling = false;

    private bool _isSelected = true;
    private bool _isEnabled = true;

    private float maxScale = 2.0f;
    private float minScale = 0.5f;

    public CircleCollider2D _colliderScale;
	public CircleCollider2D _colliderRotate;
	public CircleCollider2D _colliderClose;

    private Vector3 p00_pRotateIcon;

    private float beginRotation;

    private Vector3 p00_pScaleIcon;

    private float referenceDis;

    private void OnEnable()
    {
        _isDown = false;
        _isDragging = false;
    }

    private void OnDisable()
    {
        _isDown = false;
        _isDragging = false;
    }

    private void Start()
    {
        if (!_raycastCamera)
        {
            _raycastCamera = Camera.main;
        }

        if (!_dragTarget)
        {
            _dragTarget = GetComponent<SpriteDrag>();
        }

        FitBtnPos();

        referenceDis = (_colliderScale.transform.position - transform.position).magnitude;
    }

    private void Update()
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        if (!_isEnabled)
        {
            return;
        }

        if (Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!_isDown)
                {
#if !UNITY_EDITOR
                if(InputUtil.isOnUI)
                {
                    // Touch began over GUI no DnD for you
                    return;
                }
#endif

                    // 检查是否点击到按钮或者物件本身
                    RaycastHit2D[] hitResults = Physics2D.RaycastAll(_raycastCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0, _dragRaycastMask);
                    if (hitResults != null && hitResults.Length > 0)
                    {
                        foreach (var hitInfo in hitResults)
                        {
						if (hitInfo.collider == _colliderRotate)
                            {
                                // 开始旋转
                                _isRotating = true;
                                _isDown = true;
                            if (_dragTarget)
                                {
                                    _dragTarget.enabled = false;
                                }

                                break;
						}
						else if (hitInfo.collider == _colliderScale)
                            {
                                // 开始缩放
                                _isScaling = true;
                                _isDown = true;
                            if (_dragTarget)
                                {
                                    _dragTarget.enabled = false;
                                }

                                break;
						}
						else if(hitInfo.collider == _colliderClose)
						{
							_isEnabled = false;

							SetSelectedState(false);

							if (_dragTarget)
							{
								_dragTarget.enabled = false;
							}
							_isDown = false;

							DestroyItem(_dragTarget);
							return;
						}
						else if (hitInfo.collider.gameObject == gameObject)
                            {
                                SetSelectedState(true);
                                _isDown = true;
                                break;
                            }
                        }
                    }

                    // 未点击到按钮或物件本身则取消选中

                    if (!_isDown)
                    {
                        SetSelectedState(false);
                    }
                }
            }
            else if(_isDown && Input.GetMouseButton(0))
            {

				OnMouseDragHandler();
			}
            else if(_isDown && Input.GetMouseButtonUp(0))
            {
                OnMouseUpHandler();
            }
        }
    }

	private void DestroyItem(SpriteDrag target)
	{
		Particle2DSystem particle = Instantiate (Resources.Load<Particle2DSystem> ("UnlockParticle"));

		target.enabled = false;

		Transform targetTF = target.transform;

		Sequence seq = DOTween.Sequence ();
		seq.AppendCallback (delegate() {

            particle.transform.SetParent(targetTF.parent);
            particle.transform.localPosition = targetTF.localPosition;
			particle.transform.localScale = new Vector3 (0.01f, 0.01f, 1.0f);

			AudioManager.Instance.PlaySoundEffect (
				Resources.Load<AudioClip> ("UnlockSoundEffect"), 
				1.0f);
		})
		.AppendInterval (0.2f)
		.Append(targetTF.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => {

			DestroyImmediate(target.GetComponent<SpriteRenderer>().material, true);
			DestroyImmediate(target.gameObject, true);
		}))
		.AppendInterval (0.8f)
		.AppendCallback (delegate() {

			DestroyImmediate(particle.gameObject, true);
		});
	}

	// 执行拖拉操作
    private void OnMouseBeginDrag()
    {
        if (!enabled)
        {
            return;
        }

        _isDragging = true;

        // 指定相关参数
        if (_isRotating)
        {
            p00_pRotateIcon = _colliderRotate.transform.position - transform.position;
            beginRotation = transform.localEulerAngles.z;
        }

        if (_isScaling)
        {
            p00_pScaleIcon = _colliderScale.transform.position - transform.position;
        }
    }

    private void OnMouseDragHandler()
    {
        if (enabled && !_isDragging)
        {
            OnMouseBeginDrag();
        }

        if(_isRotating)
        {
            Vector3 p00_Cur = _raycastCamera.ScreenToWorldPoint(Input.mousePosition) - transform.position;

            // 计算角度
            float rot = angle_360(p00_pRotateIcon, new Vector3(p00_Cur.x, p00_Cur.y, 0));

            transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, rot + beginRotation));
        }

        if(_isScaling)
        {
            Vector3 p00_Cur = _raycastCamera.ScreenToWorldPoint(Input.mousePosition) - transform.position;

            // 计算距离
            Vector3 vTargetToCurPointInParentSpace = Vector3.Project(new Vector3(p00_Cur.x, p00_Cur.y, 0), p00_pScaleIcon);
            float dis = vTargetToCurPointInParentSpace.magnitude / referenceDis;

            if (dis > maxScale)
            {
                dis = maxScale;
            }
            if (dis < minScale)
            {
                dis = minScale;
            }
            // 判定方向
            if (vTargetToCurPointInParentSpace.x * p00_pScaleIcon.x > 0)
            {
            }
            else
            {
                dis = -dis;
            }

            // 缩放物件
            transform.localScale = new Vector3(dis, dis, 1.0f);

            Vector3 inverseDis = Vector3.one / dis;

            // 反向缩放操作按钮
            _colliderScale.transform.localScale = inverseDis;
            _colliderRotate.transform.localScale = inverseDis;
			_colliderClose.transform.localScale = inverseDis;
        }
    }

    private void OnMouseUpHandler()
    {
        _isDown = false;
        _isDragging = false;
        _isRotating = false;
        _isScaling = false;

        if (!enabled)
        {
            return;
        }

        if (_dragTarget)
        {
            _dragTarget.enabled = true;
        }
    }

    // 控制当前状态是否为选中状态
    public void SetSelectedState(bool isSelected, bool isMute = false)
    {
        _isSelected = isSelected;

        _colliderScale.gameObject.SetActive(isSelected);
        _colliderRotate.gameObject.SetActive(isSelected);
		_colliderClose.gameObject.SetActive(isSelected);

        if (_isSelected && !isMute)
        {
            AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_ITEM_SELECT, 1.0f, 0.0f, true);
        }
    }

    // 重新排放按钮布局
    private void FitBtnPos()
    {
        Vector2 size = _dragTarget.GetComponent<SpriteRenderer>().size;//当前物件尺寸

		// 左上角关闭按钮
		_colliderClose.transform.localPosition = new Vector3(-size.x, size.y, 0.0f);

		// 右上角操作按钮
		_colliderScale.transform.localPosition = new Vector3(size.x, size.y, 0.0f);


		// 右下角操作按钮
		_colliderRotate.transform.localPosition = new Vector3(size.x, -size.y, 0.0f);
    }

    // 计算两个向量之间的夹角
    private float angle_360(Vector3 from_, Vector3 to_)
    {
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.z > 0)
            return Vector3.Angle(from_, to_);
        else
            return 360 - Vector3.Angle(from_, to_);
    }
}

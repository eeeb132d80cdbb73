using UnityEngine;

/// <summary>
/// FileName:BaseTexturePaintTool.cs
/// Time:2026/12/13
/// A sidebar item picks the texture that its scribble tool's painters reveal; index 0 is the reset.
/// </summary>
public class BaseTexturePaintTool : MonoBehaviour
{
	#region Inspector Settings, Set in editor.

	// The scribble tool that paints; this object's own one when not set.
	[SerializeField]
	public ScribbleTool _tool;

	public string _formatImage = "{0}.png";

	// The item that UpdateUniquePaintTexture loads.
	[SerializeField]
	public int _uniquePaintIndex = 1;

	#endregion

	#region Protected Fields

	// False while an item change is loading; OnDoneSidebarItemChanged sets it back.
	protected bool _canUpdateAndShow = true;

	protected ScribbleTool Tool
	{
		get
		{
			if (!_tool)
			{
				_tool = GetComponent<ScribbleTool> ();
			}
			return _tool;
		}
	}

	#endregion

	#region Private Fields

	// The paint texture in use, released when another one replaces it.
	private ResManager.Asset _lastAsset;

	#endregion

	#region Handler Func.

	// Picks an item's paint.
	protected virtual void SelectItem (int index)
	{
		_canUpdateAndShow = false;
		UpdatePaintTexture (index, delegate(int doneIndex) {

			OnDoneSidebarItemChanged (doneIndex);
		});
	}

	// The reset item.
	protected virtual void SelectReset ()
	{
		OnDoneSidebarItemChanged (0);
	}

	// Runs once a sidebar item change has finished.
	protected virtual void OnDoneSidebarItemChanged (int index)
	{
		_canUpdateAndShow = true;
	}

	// A sidebar item was chosen.
	public void OnClickSidebarItem (int index)
	{
		if (!_canUpdateAndShow)
		{
			return;
		}

		if (index == 0)
		{
			SelectReset ();
			return;
		}

		SelectItem (index);
	}

	#endregion

	#region Public Func.

	// Runs when painting counts as complete.
	public virtual void OnPaintFinish ()
	{
	}

	/// <summary>
	/// Finishes when the tool's painting has passed its threshold since its checker was last reset.
	/// </summary>
	public void CheckPaintComplete ()
	{
		if (Tool && Tool.IsPaintFinished)
		{
			OnPaintFinish ();
		}
	}

	/// <summary>
	/// Loads the unique paint item and reports its index.
	/// </summary>
	public void UpdateUniquePaintTexture (CallbackType.CallbackI callback)
	{
		UpdatePaintTexture (_uniquePaintIndex, callback);
	}

	#endregion

	#region Protected Func.

	protected void ClearPainter ()
	{
		RenderTexturePainter[] painters = Tool._arrayPainter;
		for (int i = 0; i < painters.Length; i++)
		{
			if (painters[i])
			{
				painters[i].ClearCanvas ();
			}
		}
	}

	protected void ResetPainter ()
	{
		Tool.ResetPainter ();
	}

	#endregion

	#region Private Func.

	// The callback gets the index whether the load succeeds or fails.
	private void UpdatePaintTexture (int index, CallbackType.CallbackI callback)
	{
		string imgName = string.Format (_formatImage, index);
		ResManager.Instance.LoadAsset (new ResManager.Asset (imgName), obj => {

			if (null != obj.texture)
			{
				obj.cached = true;

				RenderTexturePainter[] painters = Tool._arrayPainter;
				for (int i = 0; i < painters.Length; i++)
				{
					if (painters[i])
					{
						painters[i].sourceTexture = obj.texture;
					}
				}

				if ((null != _lastAsset) && (_lastAsset != obj))
				{
					_lastAsset.cached = false;
					ResManager.Instance.DisposeAsset (_lastAsset);
				}
				_lastAsset = obj;
			}

			if (null != callback)
			{
				callback (index);
			}

		}, objFailed => {

			if (null != callback)
			{
				callback (index);
			}
		});
	}

	#endregion
}

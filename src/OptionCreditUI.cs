/*
 * Shows the credits screen. It toggles instantly with no fade, and Esc or OnBack hides it and
 * returns to OptionUI.
 */
using UnityEngine;

public class OptionCreditUI : BaseUI
{
	public static OptionCreditUI Instance { get; private set; }

	#region PROPERTY
	public override bool Visible {
		get { return VisibleRoot.activeSelf; }
		set {
			// The root switches immediately, and the input layer follows the same value.
			VisibleRoot.SetActive(value);
			InputMgr.Instance.UpdateLayer(gameObject, value);

			if (value) {
				_OnOpen();
			}
		}
	}
	#endregion

	#region UNITY_MSG
	private void Awake() {
		Instance = this;
	}

	private void Start() {
		InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
	}

	private void _OnOpen() {
	}
	#endregion


	#region DEFINE_FUNC
	public void OnBack() {
		Visible = false;
		OptionUI.Instance.Visible = true;
	}
	#endregion
}

/*
 * Shows offGraphic only while the Toggle on the same object is off. The state is set once in Start
 * and again on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleImage : MonoBehaviour
{
	public Graphic offGraphic;

	private void Start()
	{
		var toggle = GetComponent<Toggle>();
		toggle.onValueChanged.AddListener((bool value)=> { OnValueChanged(toggle.isOn); });
		offGraphic.enabled = !toggle.isOn;
	}

	private void OnValueChanged(bool value)
	{
		if (offGraphic != null)
		{
			offGraphic.enabled = !value;
		}
	}
}

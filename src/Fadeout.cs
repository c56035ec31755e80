/*
 * Fades a sprite in over fadeTime seconds, then back out over the same time, then destroys its
 * object. Alpha is elapsed time divided by fadeTime, so it rises from 0 to 1 and falls back.
 */
using UnityEngine;

public class Fadeout : MonoBehaviour
{

	private float currentRemainTime;
	private SpriteRenderer spRenderer;

	private bool returnFade;

	public float fadeTime = 1f;


	void Start()
	{
		currentRemainTime = 0;
		spRenderer = GetComponent("SpriteRenderer") as SpriteRenderer;
	}

	void Update()
	{
		if (returnFade)
		{
			currentRemainTime -= Time.deltaTime;
			if (currentRemainTime <= 0f) {
				Destroy(gameObject);
				return;
			}
		}
		else {
			currentRemainTime += Time.deltaTime;
			if(currentRemainTime >= fadeTime){
				returnFade = true;
			}
		}
		float alpha = currentRemainTime / fadeTime;
		Color color = spRenderer.color;
		color.a = alpha;
		spRenderer.color = color;
	}
}

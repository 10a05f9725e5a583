/*
 * Shows an integer value against a maximum as an image fill amount and a "text value/max" caption.
 * Setting Value redraws at once. Animate grows the fill and the counted number from zero to the
 * target over animationDuration seconds in Update, then finishes with Draw. Awake sets the maximum
 * before the value so the initial value passes the range check.
 */
using UnityEngine;
using UnityEngine.UI;


public class ProgressBar : MonoBehaviour
{
	public int initValue;
	public int initMaxValue = 100; 

	int value = 0;

	int maxValue = 100;

	public Image progressImage;

	public Text progressText;

	public string text;

	public float animationDuration = 1.0f;


	float animationTimeLeft = 0.0f;

	float animationTargetWidth = 0.0f;

	int animationCurrentValue = 0;

	public int Value
	{
		get{ return value; }
		set
		{ 
			// Values outside 0..maxValue are ignored and nothing changes.
			if( value >= 0 && value <= maxValue )
			{
				this.value = value;
				Draw();
			}
		}
	} 
	
	public int MaxValue
	{
		get{ return maxValue; }
		set
		{
			if( value >= 0 )
			{
				// Lowering the maximum below the current value clamps the value without redrawing.
				if( value < this.value )
				{
					this.value = value;
				}
				maxValue = value;
			}
		}
	} 

	public void Animate( int value )
	{
		animationTargetWidth = (float)value / maxValue;
		
		this.value = value;
		
		animationCurrentValue = 0;
		
		progressText.text = text + " " + animationCurrentValue + "/" + maxValue;
		
		animationTimeLeft = animationDuration;
	}
	
	private void Draw()
	{
		progressImage.fillAmount = (float)value / maxValue;
		
		progressText.text = text + " " + value + "/" + maxValue;
	}

	void Awake ()
	{
		MaxValue = initMaxValue;
		Value = initValue;
	}

	void Update () 
	{
		if( animationTimeLeft > 0.0f )
		{
			animationTimeLeft -= Time.deltaTime;
			
			if( animationTimeLeft > 0.0f )
			{
				// t runs from 0 to 1 as time runs out. For example, 0.25 s left of 1 s gives t =
				// 0.75, so a target of 40 shows 30.
				float t = 1.0f - animationTimeLeft / animationDuration;
				
				progressImage.fillAmount = animationTargetWidth * t;
				
				int v = Mathf.RoundToInt( value * t );
				// The counter only moves upward, so rounding never makes the text step backwards.
				if( v > animationCurrentValue )
				{
					animationCurrentValue = v;
					progressText.text = text + " " + animationCurrentValue + "/" + maxValue;
				}
			}
			else
			{
				// Finishing with Draw sets the exact fill and text.
				Draw();
			}
		}
	}

	void Start () 
	{
	}
}

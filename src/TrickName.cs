using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds a trick name and length from the TrickVO passed to makeTrickName, which rider states
/// reach through BroadcastMessage. Both are shown in text fields that fade in, hold and fade out,
/// and a spin of 1350° or more also flashes bonusPic. onStateChange hides both texts when the next
/// state is the air state.
/// </summary>
public class TrickName : MonoBehaviour
{
	public Text trickNameDisplay;
	public Text trickSizeDisplay;

	public const float PIXELS_PER_FOOT = 0.1f;
	
	public Color visibleTextColor;
	public Color invisibleTextColor;
	public float fadeTime = .5f;
	
	public float minimumTrickLengthToGetLenthAnnounced = 20; //actually feet
	
	public Image bonusPic;
	
	public float spinAccuracy = 180;

	/// <summary>
	/// Zero scale keeps the bonus picture hidden until flashBonusPicture tweens it up.
	/// </summary>
	void OnEnable()
	{
		bonusPic.canvasRenderer.transform.localScale = new Vector3(0,0,0);
	}
	
	#region private
	void announceTrick(string name, float size)
	{
		updateTextField(trickNameDisplay, name);
		string lengthText;
		// A size of 0, set for short tricks, clears the length text.
		if (size > 0)
		{
			lengthText = size + " feet";
		}
		else 
		{
			lengthText = string.Empty;
		}
		updateTextField(trickSizeDisplay, lengthText);
	}
	
	void makeTrickName(TrickVO trickVO)
	{
		
		// Length 3.46 / 0.1 rounds to 35 feet; anything under 20 feet becomes 0, so no length is
		// shown.
		float length = Mathf.Round(trickVO.length / PIXELS_PER_FOOT);
		
		if (length <  minimumTrickLengthToGetLenthAnnounced)
		{
			length = 0;
		}
		
		// Rotations hold degrees: x is flip, z is spin, y is loop; the counts drop the sign and
		// round.
		float frontflip = trickVO.rotations.x;
		float spin = trickVO.rotations.z;
		float lincolnLoop = trickVO.rotations.y;

		float frontFlipCount = Mathf.Round(Mathf.Abs(frontflip));
		float spinCount = Mathf.Round(Mathf.Abs(spin));
		float lincolnLoopCount = Mathf.Round(Mathf.Abs(lincolnLoop));
		
		string obstacleUsage = trickVO.obstacleUsage;
		
		// Spins snap to 90° steps when an obstacle was used, and to 180° steps otherwise.
		if (obstacleUsage != null)
		{
			spinAccuracy = 90f;
		}
		else
		{
			spinAccuracy = 180f;
		}
		
		// A switch start with under 90° on every axis and no obstacle is named only "zero spin".
		string trickName = string.Empty;
		
		//is this a zero spin?
		if (trickVO.startStance == Stances.SWITCH &&
		    frontFlipCount < 90 &&
		    spinCount < 90 &&
		    lincolnLoopCount < 90 &&
		    obstacleUsage == null)
		{
			trickName = "zero spin";
			announceTrick(trickName, length);
			return;
		}
		
		if (trickVO.startStance == Stances.SWITCH)
		{
			trickName += "switch ";
		}
		
		// For spinCount 500 at 180°, the multiple is 2, giving 360° with 140 left over; since 140
		// is above 90, the name says 540°. A leftover under 10° adds "stomped".
		if (spinCount > 135)
		{
			float multiple = Mathf.Floor(spinCount / spinAccuracy);
			
			float roundedSpin = (multiple * spinAccuracy);
			float leftover = (spinCount % spinAccuracy);
			
			if (leftover > spinAccuracy/2)
			{
				roundedSpin += spinAccuracy;
			}
			
			trickName += roundedSpin + "°";
			
			
			
			if (leftover < 10)
			{
				trickName = "stomped " + trickName;
			}
			
			if (spinCount >= 1350)
			{
				flashBonusPicture (bonusPic);
			}
		}
		
		// Flip tiers: under 675° single, then double, triple from 1045°, and the degree count from
		// 1405°. The sign of x picks backflip or frontflip.
		if (frontFlipCount > 90)
		{
			string flipName = string.Empty;
			string repeatName = string.Empty;
			//add a + if it's a combo trick
			if (spinCount > 90)
			{
				trickName += " + ";
			}
			
			flipName = frontflip < 0 ? "backflip" : "frontflip";
			
			if (frontFlipCount < 675)
			{
				repeatName = string.Empty;
			}
			
			if (frontFlipCount >= 675)
			{
				repeatName = "double ";
			}
			
			if (frontFlipCount >= 1045)
			{
				repeatName = "triple ";
			}
			
			if (frontFlipCount >= 1405)
			{
				repeatName = frontFlipCount + "° of ";
			}
			trickName += repeatName + flipName;	
		}
		
		
		// Loops test the raw value over 270° and use the same tiers as flips. " & " is added
		// unless the name is empty or only "switch ".
		if (Mathf.Abs(lincolnLoop) > 270)
		{
			if (trickName != string.Empty && trickName != "switch ")
			{
				trickName += " & ";
			}
			
			string repeatName = string.Empty;
			
			if (lincolnLoopCount < 0) 
			{
				lincolnLoopCount = -lincolnLoopCount;
			}
			
			if (lincolnLoopCount >= 675)
			{
				repeatName = "2x ";
			}
			
			
			
			if (lincolnLoopCount < 675)
			{
				repeatName = string.Empty;
			}
			
			if (lincolnLoopCount >= 1045)
			{
				repeatName = "3x ";
			}
			
			if (lincolnLoopCount >= 1405)
			{
				repeatName = lincolnLoop + "° of ";
			}
			trickName += repeatName + "Lincoln Loop";	
		}
		
		
		
		// The obstacle text follows one space, e.g. "switch " with "off" gives "switch off"; an
		// empty name gets no obstacle text.
		if (obstacleUsage != null && trickName != string.Empty)
		{
			if (!trickName.EndsWith(" "))
			{
				trickName = trickName + " ";
			}
			trickName = trickName + obstacleUsage;
		}
		
		announceTrick(trickName, length);
		
		
		
	}
	
	/// <summary>
	/// Killing the field's running tweens restarts the cycle: fade in 0.25 s, hold 1 s, fade out
	/// 1.5 s.
	/// </summary>
	void updateTextField(Text field, string text)
	{
		GoTweenConfig inTween = new GoTweenConfig();
		inTween.colorProp("color", visibleTextColor);
		GoTweenConfig outTween = new GoTweenConfig();
		outTween.colorProp("color", invisibleTextColor);
		
		GoTween inGTween = new GoTween(field, 0.25f, inTween);
		GoTween outGTween = new GoTween(field, 1.5f, outTween);
		
		field.text = text;
		Go.killAllTweensWithTarget(field);
		GoTweenChain chain = new GoTweenChain();
		chain.append(inGTween).appendDelay(1).append(outGTween);
		chain.autoRemoveOnComplete = true;
		chain.play();
	}


	
	/// <summary>
	/// The picture starts at 30° and zero scale, swings to -30° while growing to full size, then
	/// fades its alpha to 0 after a 1 s hold.
	/// </summary>
	void flashBonusPicture(Image picture)
	{
		picture.canvasRenderer.transform.eulerAngles = new Vector3(0,0,30);
		picture.canvasRenderer.transform.localScale = new Vector3(0,0,0);
		picture.color = new Color(1,1,1,1);
		
		GoTweenConfig inTween = new GoTweenConfig();
		inTween.eulerAngles(new Vector3(0,0,-30));
		inTween.scale(new Vector3(1,1,1));
		GoTweenConfig outTween = new GoTweenConfig();
		outTween.colorProp("color", new Color(1,1,1,0));
		
		GoTween inGTween = new GoTween(picture.canvasRenderer.transform, 0.25f, inTween);
		GoTween outGTween = new GoTween(picture, 1.5f, outTween);
		
		Go.killAllTweensWithTarget(picture);
		GoTweenChain chain = new GoTweenChain();
		chain.append(inGTween).appendDelay(1).append(outGTween);
		chain.autoRemoveOnComplete = true;
		chain.play();
		
	}
	
	void hideTextField(Text field)
	{
		// Killing tweens first keeps a running fade from overwriting the hidden colour.
		Go.killAllTweensWithTarget(field);
		field.color = invisibleTextColor;
	}
	
	#endregion
	
	#region interface
	public void onStateChange(AbstractState nextState)
	{
		if (nextState is RiderAirState2D)
		{
			hideTextField(trickNameDisplay);
			hideTextField(trickSizeDisplay);
		}
	}
	
	#endregion
}

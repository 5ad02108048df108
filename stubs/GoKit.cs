// Replaces the GoKit tween library with what TrickName calls: linear tweens of a Color member, and of a
// Transform's eulerAngles and localScale, run one after another in chains that one "GoKit" object updates.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Go : MonoBehaviour
{
	static Go instance;
	List<GoTweenChain> chains = new List<GoTweenChain>();

	internal static void add(GoTweenChain chain)
	{
		if (!instance)
		{
			instance = new GameObject("GoKit").AddComponent<Go>();
		}
		instance.chains.Add(chain);
	}

	public static void killAllTweensWithTarget(object target)
	{
		if (instance)
		{
			instance.chains.RemoveAll(c => c.tweens.Any(t => t.target == target));
		}
	}

	void Update()
	{
		foreach (GoTweenChain chain in chains.ToArray())
		{
			if (chain.update(Time.deltaTime) && chain.autoRemoveOnComplete)
			{
				chains.Remove(chain);
			}
		}
	}
}

public class GoTweenConfig
{
	internal List<(string member, object to)> properties = new List<(string, object)>();

	public GoTweenConfig colorProp(string propertyName, Color endValue) => add(propertyName, endValue);
	public GoTweenConfig eulerAngles(Vector3 endValue) => add("eulerAngles", endValue);
	public GoTweenConfig scale(Vector3 endValue) => add("localScale", endValue);

	GoTweenConfig add(string member, object to)
	{
		properties.Add((member, to));
		return this;
	}
}

public class GoTween
{
	internal object target;
	internal float duration;
	GoTweenConfig config;
	MemberInfo[] members;
	object[] from;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	// Sets each member to where it is at this time of the tween; its members and start values are taken the first time.
	internal void update(float elapsed)
	{
		if (config == null)
		{
			return;
		}
		members ??= config.properties.Select(p => target.GetType().GetMember(p.member)[0]).ToArray();
		from ??= members.Select(m => m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target)).ToArray();
		float t = Mathf.Clamp(elapsed / duration, 0, 1);
		for (int i = 0; i < members.Length; i++)
		{
			object to = config.properties[i].to, value;
			if (to is Color b)
			{
				Color a = (Color)from[i];
				value = new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
			}
			else
			{
				value = (Vector3)from[i] + ((Vector3)to - (Vector3)from[i]) * t;
			}
			if (members[i] is PropertyInfo property)
			{
				property.SetValue(target, value);
			}
			else
			{
				((FieldInfo)members[i]).SetValue(target, value);
			}
		}
	}
}

public class GoTweenChain
{
	public bool autoRemoveOnComplete;
	internal List<GoTween> tweens = new List<GoTween>();
	int current;
	float elapsed;

	public GoTweenChain append(GoTween tween)
	{
		tweens.Add(tween);
		return this;
	}

	public GoTweenChain appendDelay(float delay) => append(new GoTween(null, delay, null));

	public void play() => Go.add(this);

	// Advances the chain; true once its last tween is done.
	internal bool update(float deltaTime)
	{
		elapsed += deltaTime;
		for (; current < tweens.Count; current++)
		{
			tweens[current].update(elapsed);
			if (elapsed < tweens[current].duration)
			{
				return false;
			}
			elapsed -= tweens[current].duration;
		}
		return true;
	}
}

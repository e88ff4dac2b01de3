/*
 * Tracks per-type stats for objects implementing ITwisterVunerable, keyed by runtime Type in
 * static dictionaries shared across the session. Init must run first each round. It clears
 * everything and seeds a zero entry for each such type found by reflection, because the recording
 * methods index the dictionaries directly. Objects report flings, landings, rebounds, air time and
 * height. ValidateAchievemnt checks an achievement's conditions against these stats, and
 * PrintStats and SendStatsToKong log or submit summaries at the end of the round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;

[System.Serializable]
public class AchievementCondition
{
	/// <summary>
	/// Resolved with Type.GetType, so it needs a name that call can find, and it must be one of the
	/// types Init seeded.
	/// </summary>
	public string objType;
	public StatEventType eventType;
	public int triggerAmount;
	public CompareType compareType;
}

public class StatsManager {
	
    static Dictionary<Type, int>		objectsFlung		= new Dictionary<Type, int>();
	static Dictionary<Type, int>		objectsInAir		= new Dictionary<Type, int>();
	static Dictionary<Type, int>		maxObjectsInAir	= new Dictionary<Type, int>();
    static Dictionary<Type, int>		objectsSmashed		= new Dictionary<Type, int>();
    static Dictionary<Type, float>	greatestForce		= new Dictionary<Type, float>();
    static Dictionary<Type, int>		objectsRebound		= new Dictionary<Type, int>();
    static Dictionary<Type, float>	longestAirTime		= new Dictionary<Type, float>();
    static Dictionary<Type, int>		highestObj			= new Dictionary<Type, int>();
	
	/// <summary>
	/// Scans only the assembly that declares T. It also includes interfaces and abstract types
	/// assignable to T, not just concrete classes.
	/// </summary>
	public static List<Type> FindAllDerivedTypes<T>()
	{
	    var derivedType = typeof(T);
	    return Assembly
	        .GetAssembly(derivedType)
	        .GetTypes()
	        .Where(t =>
	            t != derivedType &&
	            derivedType.IsAssignableFrom(t)
	            ).ToList();

	}

    public static void Init()
    {
        objectsFlung.Clear();
		objectsInAir.Clear();
		maxObjectsInAir.Clear();
        objectsSmashed.Clear();
        greatestForce.Clear();
        objectsRebound.Clear();
        longestAirTime.Clear();
        highestObj.Clear();

		List<Type> types = FindAllDerivedTypes<ITwisterVunerable>();
		foreach (Type type in types)
        {		
			objectsFlung.Add(type, 0);
			objectsSmashed.Add(type, 0);
			greatestForce.Add(type, 0);
			longestAirTime.Add(type, 0f);
			highestObj.Add(type, 0);
			objectsRebound.Add(type, 0);
			objectsInAir.Add(type, 0);
			maxObjectsInAir.Add(type, 0);
		}
    }

    public static void ObjectFlung(ITwisterVunerable obj)
    {
		// Uses the concrete runtime type, so a subclass counts separately from its base; an
		// unseeded type throws KeyNotFoundException.
		Type t = obj.GetType();
		
        objectsFlung[t]++;
		objectsInAir[t]++;
		// maxObjectsInAir is a high-water mark: three flung and then one landed leaves the in-air
		// count at 2 but keeps the max at 3.
		if (objectsInAir[t] > maxObjectsInAir[t])
			maxObjectsInAir[t] = objectsInAir[t];
    }

    public static void ObjectLanded(ITwisterVunerable obj, float sqrCollisionForce, bool didSmash)
    {
        Type t = obj.GetType();
        if (didSmash)
            objectsSmashed[t]++;


        // Stores the squared force as passed in; PrintStats takes the square root when it displays
        // it.
        if (greatestForce[t] < sqrCollisionForce)
            greatestForce[t] = sqrCollisionForce;
		
		// Every landing must follow a matching ObjectFlung, or the in-air count drops below zero.
		objectsInAir[t]--;
    }

    public static void ObjectRebound(ITwisterVunerable obj, int amount)
    {
		Type t = obj.GetType();		
        // Keeps the largest amount reported for the type, not a running sum.
        if (amount > objectsRebound[t])
            objectsRebound[t] = amount;
    }

    public static void RecordAirTime(ITwisterVunerable obj, float time)
    {
		Type t = obj.GetType();
        if (longestAirTime[t] < time)
            longestAirTime[t] = time;
    }

    public static void ObjectReachedHeight(ITwisterVunerable obj, float height)
    {
        // Truncated toward zero, so a height of 12.9 records as 12.
        int convertedHeight = (int)height;
        Type t = obj.GetType();

        if (highestObj[t] < convertedHeight)
            highestObj[t] = convertedHeight;
    }
	
	private static bool Compare(float a, float b, CompareType compare)
	{
		switch (compare) {
		// LessThan and MoreThan are inclusive: with a trigger of 10, a stat of exactly 10 passes
		// both.
		case CompareType.LessThan: return a <= b;
		case CompareType.MoreThan: return a >= b;
		case CompareType.EqualTo: return a == b;		
		}
		return false;
	}
		
	public static bool ValidateAchievemnt(Achievement a)
	{
		bool result = true;
		// Every condition is evaluated and ANDed together; an achievement with no conditions
		// passes.
		foreach (AchievementCondition c in a.conditions)
		{
			Type type = Type.GetType(c.objType);
			switch (c.eventType) {
			case StatEventType.Flung: 
				result &= Compare(objectsFlung[type], c.triggerAmount, c.compareType);
			break;
			case StatEventType.AirTime: 
				result &= Compare(longestAirTime[type], c.triggerAmount, c.compareType);
			break;
			case StatEventType.Force: 
				result &= Compare(greatestForce[type], c.triggerAmount, c.compareType);
			break;
			case StatEventType.Highest: 
				result &= Compare(highestObj[type], c.triggerAmount, c.compareType);
			break;
			case StatEventType.InAir: 
				result &= Compare(maxObjectsInAir[type], c.triggerAmount, c.compareType);
			break;
			case StatEventType.Rebound: 
				result &= Compare(objectsRebound[type], c.triggerAmount, c.compareType);
			break;
			case StatEventType.Smashed: 
				result &= Compare(objectsSmashed[type], c.triggerAmount, c.compareType);
			break;
			}
		}
		
		// Reports the result under a name built from the achievement name in title case with
		// spaces removed, so "big air" becomes "achieveBigAir". A failure sends 0.
		KongAPI.SubmitScore("achieve"+System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(a.name).Replace(" ", string.Empty), result ? 1 : 0);

		return result;
	}
	
	public static void PrintStats()
	{	
		string minitoringString = "---------Stats----------\n";
        foreach (KeyValuePair<Type, int> pair in objectsFlung)
            minitoringString = minitoringString +"\n"+"There were "+pair.Value+" flung "+pair.Key;
		foreach (KeyValuePair<Type, int> pair in objectsSmashed)
            minitoringString = minitoringString +"\n"+"There were "+pair.Value+" smashed "+pair.Key;
		foreach (KeyValuePair<Type, int> pair in highestObj)
            minitoringString = minitoringString +"\n"+"Highest "+pair.Key+" reached "+pair.Value+" feet";
		foreach (KeyValuePair<Type, float> pair in greatestForce)
            minitoringString = minitoringString +"\n"+"Biggest hit force by "+pair.Key+" was "+Mathf.Sqrt(pair.Value)+" ";
		foreach (KeyValuePair<Type, float> pair in longestAirTime)
            minitoringString = minitoringString +"\n"+"Longest airtime was by "+pair.Key+" for "+pair.Value+" sec";
		foreach (KeyValuePair<Type, int> pair in objectsRebound)
            minitoringString = minitoringString +"\n"+pair.Key+" rebounded "+pair.Value+" times";
		foreach (KeyValuePair<Type, int> pair in maxObjectsInAir)
            minitoringString = minitoringString +"\n"+"There were "+pair.Value+" "+pair.Key+" in the air at the same time";

        Debug.Log(minitoringString);
	}
	
	public static void SendStatsToKong()
	{
		// Counts are summed across types, while records take the maximum. Force and air time are
		// scaled by 100 and 1000 before truncation, so 2.5 s of air time sends 2500.
		KongAPI.SubmitScore("objectsFlung", objectsFlung.Sum(x => x.Value));
		KongAPI.SubmitScore("maxObjectsInAir", maxObjectsInAir.Sum(x => x.Value));
		KongAPI.SubmitScore("objectsSmashed", objectsSmashed.Sum(x => x.Value));
		KongAPI.SubmitScore("greatestForce", (int)(greatestForce.Max(x => x.Value) * 100f));
		KongAPI.SubmitScore("objectsRebound", objectsRebound.Max(x => x.Value));
		KongAPI.SubmitScore("longestAirTime", (int)(longestAirTime.Max(x => x.Value)*1000f));
		KongAPI.SubmitScore("highestObject", highestObj.Max(x => x.Value));
	}
}

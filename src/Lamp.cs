using UnityEngine;

/// <summary>
/// A lamp is an object that has special behaviors for when it's picked up by the twister.
/// It's head goes off, and it stays out on the ground without actually fling away into the sky.
/// </summary>
public class Lamp : MonoBehaviour, ITwisterVunerable
{
	private NightLight m_lamplight;
	private Transform m_transform;

	//ITwisterVunerable interface implementation
	public bool isBeingSucked {
		get;
		set;
	}

	void Start ()
	{
	    m_lamplight = GetComponentInChildren<NightLight>();
		m_transform = transform;
	}
	
	public void Suck (Transform twister)
	{
		m_lamplight.TurnLightOff(true);

        // Update reads twisterThatsSucking while isBeingSucked is set, so it must be assigned
        // before that flag is true.
        twisterThatsSucking = twister;
        
		StatsManager.ObjectFlung(this);
	}
	
	public void Fling ()
	{
		m_lamplight.TurnLightOff(true);
	}

    private Vector3 bendVector;
    private Transform twisterThatsSucking;

    void Update()
    {
        if (isBeingSucked)
        {
            //Work out the vector to the twister
            Vector3 v = twisterThatsSucking.position + (Vector3.up * 10f) - m_transform.position;
             
            // t reaches 1 at a distance of 25: closer lamps bend toward the twister's point 10
            // units up, and distant ones stay near upright.
            float t = v.sqrMagnitude / (25f * 25f);
            bendVector = Vector3.Slerp(v, m_transform.up, t);

            //Bend the lamp a percentage of the distance from the twister, 
			//with restrictions on the up & down
			Vector3 newForward = (m_transform.forward - (Vector3.Dot (m_transform.forward, bendVector) * bendVector));
			m_transform.rotation = Quaternion.Slerp (m_transform.rotation, 
				Quaternion.LookRotation (newForward, bendVector), Time.deltaTime * .6f);
        }
    }
}

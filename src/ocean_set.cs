/*
 * Activates hq_ocean and deactivates lq_ocean on platforms other than Android and iPhone, and does
 * the reverse on those two.
 */
using System;
using UnityEngine;

[Serializable]
public class ocean_set : MonoBehaviour
{
	public GameObject hq_ocean;
	public GameObject lq_ocean;

	public virtual void Awake()
	{
		if((Application.platform!=RuntimePlatform.Android)&&(Application.platform!=RuntimePlatform.IPhonePlayer))
		{
			hq_ocean.SetActive(true);
			lq_ocean.SetActive(false);
		}
		else
		{
			hq_ocean.SetActive(false);
			lq_ocean.SetActive(true);
		}
	}

	public virtual void Update()
	{
	
	}

	public virtual void Main()
	{
	}
}

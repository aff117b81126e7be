/*
 * A timed prize whose Start, Update and parameterless OnPrizeRequested are empty. ToString returns
 * its own description field, which hides the base field.
 */
using UnityEngine;

public class TapBonusPrize : TimedPrize, IPrize
{
	protected string description;
	
	void Start ()
    {
	
	}

	void Update ()
    {
	
	}
	
	public void OnPrizeRequested()
    {

	}

	public override string ToString()
    {
		return description;
	}
}

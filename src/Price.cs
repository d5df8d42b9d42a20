/*
 * Serializable coin and diamond price; the private fields are marked for Unity serialization and
 * exposed through read-write properties.
 */
using System;
using UnityEngine;

[Serializable]
public class Price
{
	[SerializeField] int coins;
	[SerializeField] int diamonds;

	public Price(int coin, int diamonds)
	{
		this.coins = coin;
		this.diamonds = diamonds;
	}

	public int Coins
	{
		get { return coins; }
		set { coins = value; }
	}

	public int Diamonds
	{
		get { return diamonds; }
		set { diamonds = value; }
	}
}

/*
 * Plain data holders: a list of rewards with ids, one reward kind adding crown and
 * conversion-ratio integers.
 */
using System.Collections.Generic;

public class FakeSymphonyRewards
{
	public List<IFakeReward> FakeRewards;
}

public class IFakeReward
{
	public string RewardId;
}

public class FakeSymphonyConversionReward : IFakeReward
{
	public int Crowns;
	public int SymphonyConversionRatio;
}

public class FakeSymphonyReward : IFakeReward
{
}

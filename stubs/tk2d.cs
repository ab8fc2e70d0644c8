// Stand-in for 2D Toolkit: the sprite and level-menu classes that the game's scripts call, each
// keeping the state that it is given.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	/// <summary>The sprite now shown.</summary>
	public string spriteName;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dUIExtDemoLevel : MonoBehaviour
{
	public int number;
	public bool locked = true;
	public int stars;

	public void SetState(bool locked) { this.locked = locked; }
	public void SetStars(int count) { stars = count; }
}

public class tk2dUIExtPager : MonoBehaviour
{
	public GameObject[] pages;
	/// <summary>The page now shown.</summary>
	public int page;

	public void SetPage(int index)
	{
		page = index;
		for (int i = 0; i < pages.Length; i++) pages[i].SetActive(i == index);
	}
}

public class tk2dUIExtDemoWindowLevels : MonoBehaviour
{
	public tk2dUIExtPager pager;
}

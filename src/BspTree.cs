/*
 * Builds a binary space partition of a rectangle for a room layout. Split recursively halves a
 * container to a given depth. GenerateRoomsInsideContainersNode then walks the finished tree and
 * places one room inside each leaf container.
 */
using UnityEngine;

public class BspTree
{
	public RectInt container;
	public RectInt room;
	public BspTree left;
	public BspTree right;

	public BspTree(RectInt container)
	{
		this.container = container;
	}

	// verify if node is a leaf in the tree
	public bool IsLeaf()
	{
		return this.left == null && this.right == null;
	}

	// verify if node is internal in the tree
	public bool IsInternal()
	{
		return this.left != null || this.right != null;
	}

	/// <summary>
	/// Depth equals numberOfIterations, so n iterations yield 2^n leaves; for example, 3 gives 8,
	/// and 0 returns one leaf holding the whole container.
	/// </summary>
	internal static BspTree Split(int numberOfIterations, RectInt container)
	{
		BspTree node = new BspTree(container);
		if (numberOfIterations == 0)
		{
			return node;
		}

		RectInt[] containers = SplitContainer(container);
		node.left = Split(numberOfIterations - 1, containers[0]);
		node.right = Split(numberOfIterations - 1, containers[1]);
		return node;
	}

	/// <summary>
	/// Picks a horizontal or vertical cut at random. The first part takes 40–60% of that side and
	/// the second takes the rest, so together they tile the input exactly; for example, a height of
	/// 100 may split into 47 and 53.
	/// </summary>
	private static RectInt[] SplitContainer(RectInt container)
	{
		RectInt container1, container2;
		if (Random.Range(0f, 1f) > 0.5f)
		{
			container1 = new RectInt(container.x, container.y, container.width, (int)Random.Range(container.height * 0.4f, container.height * 0.6f));
			container2 = new RectInt(container.x, container.y + container1.height, container.width, container.height - container1.height);
		}
		else
		{
			container1 = new RectInt(container.x, container.y, (int)Random.Range(container.width * 0.4f, container.width * 0.6f), container.height);
			container2 = new RectInt(container.x + container1.width, container.y, container.width - container1.width, container.height);
		}
		return new RectInt[] { container1, container2 };
	}

	public static void GenerateRoomsInsideContainersNode(BspTree node)
	{
		if (node.IsLeaf())
		{
			int x = Random.Range(1, node.container.width / 4);
			int y = Random.Range(1, node.container.height / 4);
			int x_new = node.container.x + x;
			int y_new = node.container.y + y;
			// Shrinking by x times a factor from 1 to 2 keeps the room's far edge inside the
			// container: width 40 with x 5 and factor 1.6 gives width 32, spanning offsets 5 to
			// 37.
			int width = node.container.width - (int)(x * Random.Range(1f, 2f));
			int height = node.container.height - (int)(y * Random.Range(1f, 2f));
			node.room = new RectInt(x_new, y_new, width, height);
		} else
		{
			if (node.left != null)
			{
				GenerateRoomsInsideContainersNode(node.left);
			}
			if(node.right != null)
			{
				GenerateRoomsInsideContainersNode(node.right);
			}
		}
	}
}

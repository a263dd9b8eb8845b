/*
 * Implements behaviour-tree composite nodes, whose Update ticks their children and sets status
 * from the results. Node starts as SUCCESS. CompositeNode holds children in the order added, which
 * is their tick order. SequenceNode stops at the first child that is not SUCCESS, and SelectorNode
 * stops at the first that is not FAILURE. ParallelNode ticks every child, and LoopNode ticks one
 * child per call in rotation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.BehaviourTrees
{
	/// <summary>
	/// Loop node.
	/// </summary>
	public class LoopNode : CompositeNode
	{
		public LoopNode(params Node[] nodes) : base(nodes)
		{
			// Update never changes status, so a LoopNode always reports RUNNING.
			status = Status.RUNNING;
		}
		
		int currentNodeIndex = 0;     
		public override void Update()
		{   
			// Wraps at the start of the next tick; with 3 children, finished ticks run 0, 1, 2, 0,
			// and so on.
			if (currentNodeIndex == children.Count)
			{
				currentNodeIndex = 0;
			}
			
			Node child = children[currentNodeIndex];
			child.Update();
			
			// A RUNNING child is ticked again next call; SUCCESS or FAILURE both advance.
			if (child.status != Status.RUNNING)
			{
				++currentNodeIndex;
			}
		}
	}

	/// <summary>
	/// Node.
	/// </summary>
	public abstract class Node
	{
		public Status status { get; protected set;}
		public abstract void Update();
		public Node()
		{
			status = Status.SUCCESS;
		}
	}

	/// <summary>
	/// Parallel node.
	/// </summary>
	public class ParallelNode : CompositeNode
	{
		public ParallelNode(params Node[] nodes) : base(nodes)
		{
			
		}
		
		/// <summary>
		/// Every child updates each tick, with no early exit. Any FAILURE fails the node; else any
		/// RUNNING child keeps it RUNNING; else it succeeds.
		/// </summary>
		public override void Update()
		{
			bool anyRunning = false;
			bool anyFailed = false;
			for (int i = 0; i < children.Count; ++i)
			{
				Node child = children[i];
				child.Update();
				
				if (child.status == Status.RUNNING)
				{
					anyRunning = true;
				}
				else if (child.status == Status.FAILURE)
				{
					anyFailed = true;
				}
			}
			status = anyFailed ? Status.FAILURE : (anyRunning ? Status.RUNNING : Status.SUCCESS);
		}
	}

	/// <summary>
	/// Selector node.
	/// </summary>
	public class SelectorNode : CompositeNode
	{
		public SelectorNode(params Node[] nodes) : base(nodes)
		{
			
		}
		
		public override void Update()
		{   
			for (int i = 0; i < children.Count; ++i)
			{
				Node child = children[i];
				child.Update();
				
				// Each tick restarts from child 0, and children after the deciding one are not
				// ticked.
				if (child.status != Status.FAILURE)
				{
					status = child.status;
					return;
				}
			}
			status = Status.FAILURE;
		}
	}

	/// <summary>
	/// Sequence node.
	/// </summary>
	public class SequenceNode : CompositeNode
	{
		public SequenceNode(params Node[] nodes) : base(nodes)
		{
			
		}
		
		public override void Update()
		{   
			for (int i = 0; i < children.Count; ++i)
			{
				Node child = children[i];
				child.Update();
				
				// As in the selector, every tick restarts at child 0 rather than resuming a
				// running child.
				if (child.status != Status.SUCCESS)
				{
					status = child.status;
					return;
				}
			}
			
			status = Status.SUCCESS;
		}
	}

	/// <summary>
	/// Composite node.
	/// </summary>
	public abstract class CompositeNode : Node
	{
		protected List<Node> children = new List<Node>();
		
		public CompositeNode(params Node[] nodes)
		{
			foreach(Node node in nodes)
			{
				children.Add(node);
			}
		}
		
		/// <summary>
		/// Appends after any children given to the constructor, extending the tick order.
		/// </summary>
		public void Add(params Node[] nodes)
		{
			foreach (Node node in nodes)
			{
				children.Add(node);
			}        
		}
	}
}

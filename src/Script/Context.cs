/*
 * Runs one pass over the node graph. It resets every Step to 0, then repeatedly runs the batch of
 * not-yet-run nodes whose inputs have all run. When no node qualifies, it forces the first unrun
 * node instead. The pass ends once the number of runs equals the number of nodes; for a chain
 * A→B→C the rounds run A, then B, then C.
 */
using System.Collections.Generic;

namespace Script
{
    public class Context
    {
        public Node[] Nodes { get; set; }

        public void RunInterpreter()
        {
            for (int i = 0; i < Nodes.Length; i++)
            {
                // Run increments Step, so without this reset a second pass would find no node at
                // Step 0.
                Nodes[i].Step = 0;
            }

            Stack<int> stack = new Stack<int>();

            // stepIndex stays 0, so Step == stepIndex means that the node has not run yet in this
            // pass.
            uint stepIndex = 0;
            int step = 0;
            while (step < Nodes.Length)
            {
                int start = -1;

                for (int i = 0; i < Nodes.Length; i++)
                {
                    if (Nodes[i].Step == stepIndex)
                    {
                        if (start == -1)
                        {
                            start = i;
                        }

                        // The node is pushed tentatively and popped again at once (it is still on
                        // top) if any of its inputs has not run.
                        stack.Push(i);
                        foreach (var input in Nodes[i].InputNodes)
                        {
                            if (input != null && input.Step == stepIndex)
                            {
                                stack.Pop();
                                break;
                            }
                        }
                    }
                }

                // If no node is ready, for example in a cycle, the first unrun node is forced so
                // the loop keeps making progress.
                if (stack.Count == 0)
                {
                    stack.Push(start);
                }

                while (stack.Count > 0)
                {
                    // Within a round, nodes run in reverse index order because they are taken from
                    // a stack.
                    Nodes[stack.Pop()].Run();
                    step++;
                }
            }
        }
    }
}

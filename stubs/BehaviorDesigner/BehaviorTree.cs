// Stand-in for the Behavior Designer asset (BehaviorDesigner.Runtime): a tree's shared variables.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class SharedVariable
    {
        object value;

        public void SetValue(object value) { this.value = value; }
        public object GetValue() { return value; }
    }

    public class BehaviorTree : MonoBehaviour
    {
        Dictionary<string, SharedVariable> variables;

        /// <summary>The named variable of this tree, made on first ask.</summary>
        public SharedVariable GetVariable(string name)
        {
            variables = variables ?? new Dictionary<string, SharedVariable>();
            if (!variables.TryGetValue(name, out SharedVariable variable))
            {
                variables[name] = variable = new SharedVariable();
            }
            return variable;
        }
    }
}

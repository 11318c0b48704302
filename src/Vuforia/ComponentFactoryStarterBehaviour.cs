/*
 * At Awake, finds the instance methods declared on the runtime type and runs each one marked with
 * FactorySetter. Here that installs a new VuforiaBehaviourComponentFactory as the shared
 * BehaviourComponentFactory instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vuforia
{
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        private void Awake()
        {
            // Because GetType() is combined with DeclaredOnly, a subclass's own marked methods are
            // found, but this class's private setter is not.
            var methodInfos = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();
            methodInfos.AddRange(GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            foreach (var methodInfo in methodInfos)
            {
                var attributes = methodInfo.GetCustomAttributes(true);
                foreach (var attribute in attributes)
                {
                    if (!(attribute is FactorySetter)) continue;
                    // CreateDelegate throws for a marked method that does not match a
                    // parameterless void Action.
                    var action = Delegate.CreateDelegate(typeof (Action), this, methodInfo) as Action;
                    if (action != null) action();
                }
            }
        }

        [FactorySetter]
        private void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }
    }
}

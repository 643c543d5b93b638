using System;
using UnityEngine;

/// <summary>
/// Query payload; message keeps its default when no handler changes it.
/// </summary>
public class TestEvent : EventArgs
{
    public string message = "NoMessage";
}

/// <summary>
/// Test event handler.
/// </summary>
public class TestEventHandler : MonoBehaviour
{
    /// <summary>
    /// instance is the cached object of this object
    /// </summary>
    private static TestEventHandler instance;

    /// <summary>
    /// The Test event. This event will notify all who are interested in this object when changed
    /// </summary>
    public event EventHandler<TestEvent> onTestEvent;

    /// <summary>
    /// Private constructor. Should never be called.
    /// </summary>
    private TestEventHandler()
    {
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    /// <remarks>Singleton access</remarks>
    public static TestEventHandler Instance {
        // Finds an existing handler in the scene first; it makes a new GameObject only when none
        // exists.
        get {
            if (instance == null)
            {
                TestEventHandler handler = (TestEventHandler)FindObjectOfType(typeof(TestEventHandler));

                if (handler == null)
                {
                    GameObject go = new GameObject();
                    go.name = "TestEventHandler";
                    instance = go.AddComponent<TestEventHandler>();
                }
                else
                {
                    instance = handler;
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Raises the test event.
    /// </summary>
    void RaiseTheTestEvent()
    {
        Debug.Log(GetType().ToString() + ":RaiseTheTestEvent");

        TestEvent testEvent = new TestEvent();
        testEvent.message = "Update Request Plz";
        // Raising with no subscribers only logs; it does not throw.
        if (onTestEvent != null)
        {
            onTestEvent(this, testEvent);
        }
        else
        {
            Debug.Log(GetType().ToString() + ":RaiseTheTestEvent=NULL");
        }
    }

    void Awake()
    {
        // Registers with QueryManager in Awake and unregisters in OnDestroy, so every registration
        // has a matching removal.
        QueryManager.Register<TestEvent>(QueriedTestEvent);
        QueryManager.RegisterStruct<TestStruct>(QueriedTestStruct);
    }

    void OnDestroy()
    {
        QueryManager.UnRegister<TestEvent>(QueriedTestEvent);
        QueryManager.UnRegisterStruct<TestStruct>(QueriedTestStruct);
    }

    public void QueriedTestEvent(TestEvent queryData)
    {
        queryData.message = "Data Plz";
    }

    public void QueriedTestStruct(ref TestStruct queryStruct)
    {
        queryStruct.message = "Struct Plz";
    }
    // Update is called once per frame
    void Update()
    {
       if (Input.GetKeyUp(KeyCode.R))
        {
           RaiseTheTestEvent();
        }
        else if (Input.GetKeyUp(KeyCode.T))
        {
            // Throws when there are no subscribers, because onTestEvent is null then.
            Debug.Log("To an onTestEvent has a " + onTestEvent.GetInvocationList().Length + " listener");
        }
    }
}

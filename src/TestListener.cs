/*
 * Test subscriber for TestEventHandler's onTestEvent. Each OnEnable subscribes through the
 * singleton Instance, which finds or creates the handler, then sends a TestEvent and a TestStruct
 * query through QueryManager and logs the message of each result. Pressing A repeats the queries.
 * OnDisable and OnDestroy both unsubscribe.
 */
using UnityEngine;

public class TestListener : MonoBehaviour
{

    public TestListener()
    {
    }
    void OnEnable()
    {
        // Subscribe to the TestEvent event (again after each OnDisable).
        TestEventHandler.Instance.onTestEvent += ReceiveTestEvent;
        TestEvent evt = QueryManager.Send<TestEvent>(new TestEvent());
        TestStruct test = QueryManager.SendStruct<TestStruct>(new TestStruct());
        Debug.Log("TestListener:TestEvent:Message" + evt.message);
        Debug.Log("TestListener:TestStruct:Message" + test.message);
    }

    void OnDisable()
    {
        Debug.Log("OnDisable:" + this.name);
        // Unsubscribe the TestEvent event.  
        TestEventHandler.Instance.onTestEvent -= ReceiveTestEvent;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            TestEvent evt = QueryManager.Send<TestEvent>(new TestEvent());
            TestStruct test = QueryManager.SendStruct<TestStruct>(new TestStruct());
            Debug.Log("TestListener:TestEvent:Message" + evt.message);
            Debug.Log("TestListener:TestStruct:Message" + test.message);
        }
    }

    // ReceiveTestEvent is called whenever the TestEvent is raised  
    public void ReceiveTestEvent(object sender, TestEvent e)
    {
        // sender is the object that raised the event; when TestEventHandler raises it, that is the
        // handler itself.
        Debug.Log("Listener:" + this.name + " Received TestEvent from the " + sender.GetType().Name + "the message " + e.message);
    }

    void OnDestroy()
    {
        Debug.Log("Remove event reference");
        // Removing a delegate that OnDisable already removed has no effect on a C# event.
        TestEventHandler.Instance.onTestEvent -= ReceiveTestEvent;
    }

}

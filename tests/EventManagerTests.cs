/*
 * Checks that a listener added for an event name receives the dispatched data object itself and
 * nothing once removed, and that using EventManager.instance leaves exactly one EventManager in
 * the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventManagerTests : EngineTest
{
    [Fact]
    public void ListenersAreAddedRemovedAndCalledWithTheData()
    {
        var got = new List<object>();
        EventManager.eventDelegate listener = e => got.Add(e);
        EventManager.instance.AddEventListener("TIME_EVENT", listener);
        var data = new EventManager.EventData();

        EventManager.instance.DispatchEvent("TIME_EVENT", data);
        EventManager.instance.RemoveEventListener("TIME_EVENT", listener);
        EventManager.instance.DispatchEvent("TIME_EVENT", data);

        // One entry only: the dispatch after removal adds nothing.
        Assert.Equal(new object[] { data }, got);
        Assert.Single(Object.FindObjectsOfType<EventManager>());
    }
}

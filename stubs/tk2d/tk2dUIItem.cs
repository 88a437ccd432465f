// Stand-in of 2D Toolkit's tk2dUIItem: raises its events and sends its messages when the host's finger (Player) presses and releases it.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnClickMethodName = "";
    public string SendMessageOnReleaseMethodName = "";

    public event Action OnDown;
    public event Action OnRelease;

    bool isPressed;

    void Send(string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.RequireReceiver);
    }

    internal void SimulateDown()
    {
        isPressed = true;
        OnDown?.Invoke();
        Send(SendMessageOnDownMethodName);
    }

    internal void SimulateRelease(bool click)
    {
        if (!isPressed) return;
        isPressed = false;
        if (click)
        {
            Send(SendMessageOnClickMethodName);
        }
        OnRelease?.Invoke();
        Send(SendMessageOnReleaseMethodName);
    }
}

/*
 * Serializable data for one conversation: a speaker name plus the sentences shown in order.
 */
using System;
using UnityEngine;

[Serializable]
public class Dialogue
{
    public string name;

    [TextArea(1, 10)]
    public string[] sentences;
}

// Stand-in for Fungus's Flowchart, Block, Command, EventHandler, MessageReceived, CommandInfo/EventHandlerInfo and WaitFrames.
// A Flowchart is a MonoBehaviour; its blocks, commands and event handlers are components on the flowchart's GameObject
// (editor data: the host builds them: AddComponent<Block>(), BlockName, CommandList.Add(command); AddComponent<MessageReceived>(),
// message, ParentBlock = block). A block runs its commands in order: each command's OnEnter is called and the block goes on
// when the command calls Continue() (now, or later from a coroutine or tween). SendFungusMessage runs the blocks whose
// MessageReceived handler waits for that message. Variables are kept by name (Set creates them).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fungus
{
    public class Flowchart : MonoBehaviour
    {
        [NonSerialized] readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public virtual string GetName() { return gameObject.name; }

        public virtual Block FindBlock(string blockName)
        {
            foreach (Block b in GetComponents<Block>()) if (b.BlockName == blockName) return b;
            return null;
        }

        public virtual bool ExecuteBlock(string blockName)
        {
            Block block = FindBlock(blockName);
            if (block == null) { Debug.LogError("Block " + blockName + " does not exist in flowchart " + GetName()); return false; }
            return ExecuteBlock(block);
        }

        public virtual bool ExecuteBlock(Block block, int commandIndex = 0, Action onComplete = null)
        {
            if (block == null) { Debug.LogError("Block must not be null"); return false; }
            // blocks run as the flowchart's coroutines in Unity: an inactive flowchart cannot start one
            if (!gameObject.activeInHierarchy) { Debug.LogWarning("Flowchart " + GetName() + " is inactive: block " + block.BlockName + " not executed"); return false; }
            if (block.IsExecuting()) { Debug.LogWarning("Block " + block.BlockName + " is already executing"); return false; }
            return block.Execute(commandIndex, onComplete);
        }

        public virtual void SendFungusMessage(string messageName)
        {
            foreach (MessageReceived h in GetComponents<MessageReceived>()) h.OnSendFungusMessage(messageName);
        }

        public virtual void SetIntegerVariable(string key, int value) { variables[key] = value; }
    }

    public class Block : MonoBehaviour
    {
        public string blockName = "New Block";
        public List<Command> commandList = new List<Command>();
        bool executing, looping;
        int jumpTo = -1;
        Action onDone;

        public virtual string BlockName { get { return blockName; } set { blockName = value; } }
        public virtual List<Command> CommandList { get { return commandList; } }
        public virtual Command ActiveCommand { get; protected set; }
        public virtual bool IsExecuting() { return executing; }
        public virtual Flowchart GetFlowchart() { return GetComponent<Flowchart>(); }

        public virtual bool Execute(int commandIndex = 0, Action onComplete = null)
        {
            if (executing) return false;
            executing = true;
            onDone = onComplete;
            JumpTo(commandIndex);
            return true;
        }

        // Called by Command.Continue: the loop below (running now, or started again here) enters that command next.
        internal void JumpTo(int index)
        {
            jumpTo = index;
            if (looping) return;
            looping = true;
            try
            {
                while (executing && jumpTo >= 0)
                {
                    int i = jumpTo;
                    jumpTo = -1;
                    if (ActiveCommand != null) ActiveCommand.IsExecuting = false;
                    if (i >= commandList.Count)
                    {
                        ActiveCommand = null;
                        executing = false;
                        Action cb = onDone;
                        onDone = null;
                        cb?.Invoke();
                        break;
                    }
                    Command c = commandList[i];
                    ActiveCommand = c;
                    if (c == null || !c.enabled) { jumpTo = i + 1; continue; }
                    c.ParentBlock = this;
                    c.CommandIndex = i;
                    c.IsExecuting = true;
                    c.OnEnter();
                }
            }
            finally { looping = false; }
        }
    }

    public abstract class Command : MonoBehaviour
    {
        public virtual Block ParentBlock { get; set; }
        public virtual int CommandIndex { get; set; }
        public virtual bool IsExecuting { get; set; }

        public virtual void OnEnter() { Continue(); }
        public virtual void OnExit() { }
        public virtual void Continue() { Continue(CommandIndex + 1); }

        public virtual void Continue(int nextCommandIndex)
        {
            if (!IsExecuting || ParentBlock == null) return;   // the block was stopped, or this command already went on
            OnExit();
            IsExecuting = false;
            ParentBlock.JumpTo(nextCommandIndex);
        }

        public virtual Flowchart GetFlowchart()
        {
            Flowchart f = GetComponent<Flowchart>();
            if (f == null && ParentBlock != null) f = ParentBlock.GetFlowchart();
            return f;
        }

        public virtual string GetSummary() { return ""; }
        public virtual Color GetButtonColor() { return Color.white; }
    }

    public class EventHandler : MonoBehaviour
    {
        public virtual Block ParentBlock { get; set; }

        public virtual bool ExecuteBlock()
        {
            if (ParentBlock == null) return false;
            Flowchart f = ParentBlock.GetFlowchart();
            return f != null && f.ExecuteBlock(ParentBlock);
        }
    }

    [EventHandlerInfo("", "Message Received", "The block executes when the given message is sent to its flowchart")]
    public class MessageReceived : EventHandler
    {
        public string message = "";

        public void OnSendFungusMessage(string messageName)
        {
            if (message == messageName) ExecuteBlock();
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CommandInfoAttribute : Attribute
    {
        public CommandInfoAttribute(string category, string commandName, string helpText, int priority = 0)
        {
            Category = category; CommandName = commandName; HelpText = helpText; Priority = priority;
        }
        public string Category { get; set; }
        public string CommandName { get; set; }
        public string HelpText { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class EventHandlerInfoAttribute : Attribute
    {
        public EventHandlerInfoAttribute(string category, string eventHandlerName, string helpText)
        {
            Category = category; EventHandlerName = eventHandlerName; HelpText = helpText;
        }
        public string Category { get; set; }
        public string EventHandlerName { get; set; }
        public string HelpText { get; set; }
    }

    // yield instruction: waits the given number of frames (one by default)
    public class WaitFrames : CustomYieldInstruction
    {
        readonly int endFrame;
        public WaitFrames(int frames = 1) { endFrame = Time.frameCount + frames; }
        public override bool keepWaiting { get { return Time.frameCount < endFrame; } }
    }
}

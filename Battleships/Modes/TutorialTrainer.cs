/*
 * Runs queued tutorial tips one at a time as coroutine tasks: a tip's preprocess runs to
 * completion, then its validation starts, and the tip text is shown only if validation is still
 * running 0.2 seconds later. When validation ends, onFinish runs and the renderer's DestroyTip
 * callback dequeues and starts the next tip, so tips chain until the queue is empty.
 */
using System;
using Battleships.Baza;
using Helpers;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using TaskManager;

namespace Battleships.Modes
{
    public class TutorialTrainer
    {
        private ITutorialRender render;
        private Task currTask;
        public Queue<Tip> tasks = new Queue<Tip>();

        public TutorialTrainer(ITutorialRender render)
        {
            this.render = render;
        }

        public void Destroy()
        {
            currTask?.Stop();
            render?.Destroy();
            tasks?.Clear();
        }

        public void Start()
        {
            // Queue.Dequeue throws on an empty queue, so tips must be enqueued before Start.
            currTask = new Task(UpdateQuest(tasks.Dequeue()));
        }

        private IEnumerator UpdateQuest(Tip tip)
        {
            if (tip.preprocess != null)
            {
                var currTaskPrecess = new Task(tip.preprocess);
                yield return currTaskPrecess.WaitFinished();
            }

            if (tip.validation != null)
            {
                var currTaskValidation = new Task(tip.validation);

                // The delay keeps an already satisfied validation from flashing its tip on screen.
                yield return new WaitForSeconds(0.2f);

                if(currTaskValidation.Running)
                    render.CreateTip(tip.key);
                
                yield return currTaskValidation.WaitFinished();   
            }
            
            tip.onFinish?.Invoke();

            Make();
        }

        private void Next()
        {
            render.DestroyTip(() =>
            {
                if (tasks.Count > 0)
                {
                    currTask = new Task(UpdateQuest(tasks.Dequeue()));
                }
            });
        }

        private void Make()
        {
            render.DestroyTip(() =>
            {
                if (tasks.Count > 0)
                {
                    currTask = new Task(UpdateQuest(tasks.Dequeue()));
                }
            });
        }

        private void Skip()
        {
            Next();
        }

        public IEnumerator Timer(float durationSeconds)
        {
            yield return new WaitForSeconds(durationSeconds);
        }

        /// <summary>
        /// A null preprocess or validation is skipped, and a tip without validation shows no text.
        /// </summary>
        public class Tip
        {
            public string key;
            public IEnumerator preprocess;
            public IEnumerator validation;
            public Action onFinish;
            public Action skip;
        }
    }
}

/*
 * Data classes that pair an action ID with a list of availability entries, each holding an ID, a
 * comparison type and a Parameter, shaped like a quest condition.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using StorageSystem;

namespace QuestSystem.Action
{
    public class ActionData
    {
        [Preserve]
        public string ID { get; set; }

        [Preserve]
        public List<Available> Availables { get; set; }
    }

    [Serializable]
    public class Available
    {
        [Preserve]
        public string ID { get; set; }

        [Preserve]
        public ExpressionType Expr { get; set; }

        [Preserve]
        public Parameter Parameter { get; set; }
    }
}

/*
 * Quest pairs a QuestData definition, whose conditions are grouped by stage, with one user's
 * QuestSnapshot, which holds the parameter amounts and the status. The user constructor seeds one
 * parameter per distinct condition parameter name. UpdateParameter changes an amount and then
 * moves the status at most one step: None to Issued, or Issued to Completed or Failed. It takes
 * that step only when Verification passes for the target stage. Verification caches matches in
 * each parameter's Done flag, and Close forces a final Completed or Failed status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace QuestSystem
{
    public class Quest
    {
        public QuestData QuestData { get; private set; }
        public QuestSnapshot QuestSnapshot { get; private set; }

        /// <summary>
        /// Wraps an existing snapshot as given; no parameters are seeded or checked.
        /// </summary>
        public Quest(QuestSnapshot questSnapshot, QuestData questData)
        {
            QuestSnapshot = questSnapshot;
            QuestData = questData;
        }

        public Quest(string userID, QuestData questData)
        {
            QuestSnapshot = new QuestSnapshot()
            {
                QuestDataID = questData.QuestDataID,
                Reward = null,
                Status = QuestStatus.None,
                UserID = userID
            };

            QuestSnapshot.ID = userID + questData.QuestDataID + ((DateTime.Now.Ticks - 636050520000000000));
            QuestSnapshot.Parameters = new List<Parameter>();
            foreach (var cond in questData.QuestConditions)
	        {
                // Parameters are deduplicated by name, so conditions on the same name at several
                // stages share one parameter, whose Type comes from the first such condition.
                if (!QuestSnapshot.Parameters.Exists(p => p.Name == cond.Parameter.Name))
                {
                    var param = new Parameter()
                    {
                        Amount = "0",
                        Done = false,
                        Name = cond.Parameter.Name,
                        Type = cond.Parameter.Type
                    };

                    QuestSnapshot.Parameters.Add(param);
                }
	        }

            QuestData = questData;
        }

        #region API
        /// <summary>
        /// Checks the Completed-stage conditions whatever the current status is; a quest with no
        /// Completed-stage conditions always closes as Failed.
        /// </summary>
        public QuestSnapshot Close()
        {
            if (Verification(QuestStatus.Completed))
                QuestSnapshot.Status = QuestStatus.Completed;
            else
                QuestSnapshot.Status = QuestStatus.Failed;

            return QuestSnapshot;
        }

        /// <summary>
        /// An unknown parameter name returns the status unchanged. An unrecognised Type leaves the
        /// amount unchanged but still runs the status checks.
        /// </summary>
        public virtual QuestStatus UpdateParameter(string parameterName, object ammount)
        {
            var currentQuestParameter = QuestSnapshot.Parameters.FirstOrDefault(i => i.Name == parameterName);
            if (currentQuestParameter == null) 
                return QuestSnapshot.Status;

            switch (currentQuestParameter.Type)
            {
                case "Integer":
                    // Integer amounts accumulate: a stored "3" updated with 2 becomes "5".
                    int value = (int)Convert.ToInt32(currentQuestParameter.Amount);
                    currentQuestParameter.Amount = (value + (int)Convert.ToInt32(ammount)).ToString();
                    break;
                case "String":
                    // String amounts are replaced, not appended.
                    currentQuestParameter.Amount = ammount.ToString();
                    break;
                case "Single":
                    float valueF = Convert.ToSingle(currentQuestParameter.Amount, CultureInfo.InvariantCulture);
                    // The sum is stored with the invariant culture's dot, as the quest data writes
                    // its amounts.
                    currentQuestParameter.Amount = (valueF + Convert.ToSingle(ammount, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                    break;
                case "Double":
                    // Same as Single at double precision: "1.5" updated with 0.25 gives "1.75".
                    double valueD = Convert.ToDouble(currentQuestParameter.Amount, CultureInfo.InvariantCulture);
                    currentQuestParameter.Amount = (valueD + Convert.ToDouble(ammount, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                    break;
            }

            // Completed is checked before Failed, so when both stages' conditions hold, the quest
            // completes. Once Completed or Failed, the status no longer changes here, though
            // amounts still update.
            if (QuestSnapshot.Status == QuestStatus.Issued && Verification(QuestStatus.Completed))
            {
                QuestSnapshot.Status = QuestStatus.Completed;
                return QuestStatus.Completed;
            }

            if (QuestSnapshot.Status == QuestStatus.Issued && Verification(QuestStatus.Failed))
            {
                QuestSnapshot.Status = QuestStatus.Failed;
                return QuestStatus.Failed;
            }

            if (QuestSnapshot.Status == QuestStatus.None && Verification(QuestStatus.Issued))
            {
                QuestSnapshot.Status = QuestStatus.Issued;
                // Without this reset, names already matched for issuing would count as met for the
                // Completed and Failed checks.
                QuestSnapshot.Parameters.ForEach(p => p.Done = false);
                return QuestStatus.Issued;
            }

            return QuestSnapshot.Status;
        }

        /// <summary>
        /// Returns true only if the stage has at least one condition and each condition whose
        /// parameter exists in the snapshot is met. Conditions naming a parameter missing from the
        /// snapshot are skipped rather than failed. Earlier matches stay marked Done even when a
        /// later condition fails and the method returns false.
        /// </summary>
        public virtual bool Verification(QuestStatus stage)
        {
            bool hasConditions = false;
            foreach (var cond in QuestData.QuestConditions)
            {
                if (cond.Stage == stage)
                {
                    hasConditions = true;

                    // Done is stored on the shared parameter, not per condition, so once a stage
                    // marks a name done, later checks of that name under other stages pass without
                    // comparing; issuing the quest clears these marks.
                    var currentParameter = QuestSnapshot.Parameters.FirstOrDefault(c => c.Name == cond.Parameter.Name);
                    if (currentParameter != null)
                    {
                        // Verificando se a condição ja foi satisfeita
                        if (currentParameter.Done == true)
                            continue;

                        // An unrecognised Type leaves Done false, so the stage fails.
                        switch (currentParameter.Type)
                        {
                            case "Integer":
                                var currentParaInt = Convert.ToInt32(currentParameter.Amount);
                                // The threshold is parsed from the condition's own Amount with the
                                // same type as the snapshot value.
                                var condParaInt = Convert.ToInt32(cond.Parameter.Amount);

                                currentParameter.Done = IsCondition(cond.Expr, currentParaInt, condParaInt);
                                break;
                            case "String":
                                currentParameter.Done = IsCondition(cond.Expr, currentParameter.Amount, cond.Parameter.Amount);
                                break;
                            case "Single":
                                var currentParaFloat = Convert.ToSingle(currentParameter.Amount, CultureInfo.InvariantCulture);
                                var condParaFloat = Convert.ToSingle(cond.Parameter.Amount, CultureInfo.InvariantCulture);

                                currentParameter.Done = IsCondition(cond.Expr, currentParaFloat, condParaFloat);
                                break;
                            case "Double":
                                var currentParaDouble = Convert.ToDouble(currentParameter.Amount, CultureInfo.InvariantCulture);
                                var condParaDouble = Convert.ToDouble(cond.Parameter.Amount, CultureInfo.InvariantCulture);

                                currentParameter.Done = IsCondition(cond.Expr, currentParaDouble, condParaDouble);
                                break;
                        }

                        // Condição falhou
                        if (!currentParameter.Done)
                            return false;
                    }
                }
            }

            // verdadeiro se houver condições e todas foram completadas
            return hasConditions;
        }

        #endregion

        /// <summary>
        /// Only Equal, GreaterThan and LessThan are recognised; any other ExpressionType, such as
        /// GreaterThanOrEqual, yields false. For example, GreaterThan with a current value of 5 and
        /// a threshold of 3 gives true.
        /// </summary>
        private bool IsCondition(ExpressionType expr, int ammountNow, int ammountCond)
        {
            if (expr == ExpressionType.Equal && ammountNow == ammountCond)
                return true;

            if (expr == ExpressionType.GreaterThan && ammountNow > ammountCond)
                return true;

            if (expr == ExpressionType.LessThan && ammountNow < ammountCond)
                return true;

            return false;
        }

        /// <summary>
        /// Equal compares floats exactly, so accumulated sums must hit the threshold bit for bit.
        /// </summary>
        private bool IsCondition(ExpressionType expr, float ammountNow, float ammountCond)
        {
            if (expr == ExpressionType.Equal && ammountNow == ammountCond)
                return true;

            if (expr == ExpressionType.GreaterThan && ammountNow > ammountCond)
                return true;

            if (expr == ExpressionType.LessThan && ammountNow < ammountCond)
                return true;

            return false;
        }

        private bool IsCondition(ExpressionType expr, double ammountNow, double ammountCond)
        {
            if (expr == ExpressionType.Equal && ammountNow == ammountCond)
                return true;

            if (expr == ExpressionType.GreaterThan && ammountNow > ammountCond)
                return true;

            if (expr == ExpressionType.LessThan && ammountNow < ammountCond)
                return true;

            return false;
        }

        /// <summary>
        /// Only Equal is supported. A threshold of "{}" matches any non-empty current value, so
        /// "abc" passes and "" fails; any other threshold needs an exact, case-sensitive match.
        /// </summary>
        private bool IsCondition(ExpressionType expr, string ammountNow, string ammountCond)
        {
            if (expr == ExpressionType.Equal)
            {
                if (ammountCond == "{}")
                {
                    // Lengh > 0 diz que a string não está vazia
                    if (ammountNow.Length > 0)
                        return true;
                }
                else if (ammountNow == ammountCond)
                    return true;
            }

            return false;
        }
    }
}

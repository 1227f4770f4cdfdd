/*
 * Field-only attribute, applied at most once and not inherited, that carries an optional comment,
 * display name, group and ID as settable strings; EquipmentData and ExperienceModifierData set its
 * Name to label fields.
 */
namespace System
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class FieldCommentAttribute : Attribute
    {
        private string comment;
        private string name;
        private string group;
        private string id;

        public string Comment
        {
            set { comment = value; }
            get { return comment; }
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public string Group
        {
            set { group = value; }
            get { return group; }
        }

        public string ID
        {
            set { id = value; }
            get { return id; }
        }    
    }
}

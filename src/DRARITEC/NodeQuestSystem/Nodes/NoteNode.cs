/*
 * Free-text note node for annotating a canvas. It has no knobs and no quest data, and NodeGUI only
 * edits NoteStr in a text area at least 170 by 170, inside the node's 180 by 180 minimum size.
 */
using System;
using DRARITEC.NodeQuestSystem.QuestActions;
using NodeEditorFramework;
using NodeEditorFramework.Utilities;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Nodes
{
	[Serializable]
	[Node(false, "Misc/Note", new Type[] {})]
	public class NoteNode : Node
	{
		private string _id = "NoteNode";
		public override string GetID { get { return _id; } }

		public override string HelpUrl =>
			"https://wiki.example/wiki/spaces/DTIGAMES/pages/606404623/Note";

		public override string Title => "Note";
		public override bool AutoLayout => true;
		public override Vector2 MinSize => new Vector2(180, 180);

		public string NoteStr;

		public override void NodeGUI()
		{
			base.NodeGUI();

			GUILayout.BeginVertical();
			RTEditorGUI.Label(new GUIContent("Note:"));
			NoteStr = RTEditorGUI.TextArea(NoteStr, null, GUILayout.MinWidth(170), GUILayout.MinHeight(170));
			GUILayout.EndVertical();
		}

		public override string Tooltip => "Для заметок";

		protected override void OnCreate()
		{
			base.OnCreate();
			// Set after base.OnCreate, so this tint takes precedence over any colour assigned
			// there.
			backgroundColor = new Color32(214,154, 218, 255);
		}
	}
}

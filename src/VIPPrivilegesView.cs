/*
 * Turns the string matrix into a CollapsibleTableConfiguration with one cell per value, row by
 * row, and passes it to the table. The first row and the first column stay fixed. The title column
 * is 140 wide and each level column 60. The close button calls closeHandler when one is set.
 */
using System;
using UnityEngine;

/**
 * The VIP privileges table (GDSVO.VIPBenefitsConfig: a header row, then a row per privilege with a
 * title column and a column per VIP level; "KEY_" cells are string keys, "IMG_" cells sprite names).
 */
public class VIPPrivilegesView : MonoBehaviour
{
	public CollapsibleTable table;
	public GameObject closeButton;

	public Action closeHandler;

	void Awake()
	{
		UIEventListener.Get(closeButton).onClick = delegate(GameObject go)
		{
			if (closeHandler != null)
			{
				closeHandler();
			}
		};
	}

	public void SetContent(string[][] benefits)
	{
		CollapsibleTableConfiguration config = new CollapsibleTableConfiguration();
		config.RecordsNum = benefits.Length;
		// The column count comes from the first row, and every row is read with that many fields.
		config.FieldsNumOfRecord = benefits[0].Length;
		config.ConstantFieldsNum = 1;
		config.ConstantRowNum = 1;
		config.RowHeight = 50f;
		config.CellWidth = new float[config.FieldsNumOfRecord];
		config.CellWidth[0] = 140f;
		for (int i = 1; i < config.CellWidth.Length; i++)
		{
			config.CellWidth[i] = 60f;
		}
		config.Padding = new Vector2(1f, 2f);
		config.FieldsConfigurations = new FieldCellConfiguration[config.FieldsNumOfRecord * config.RecordsNum];
		int n = 0;
		for (int row = 0; row < config.RecordsNum; row++)
		{
			for (int field = 0; field < config.FieldsNumOfRecord; field++)
			{
				FieldCellConfiguration cell = new FieldCellConfiguration();
				string value = benefits[row][field];
				// For example, "KEY_x" shows the string for "x", "IMG_x" shows the sprite "x", and
				// any other value is shown as written.
				if (value.StartsWith("KEY_"))
				{
					cell.Type = ERecordFieldCellContentType.ContentType_Text;
					cell.TextKeyOrSpriteName = DataStr.getString(value.Substring("KEY_".Length));
				}
				else if (value.StartsWith("IMG_"))
				{
					cell.Type = ERecordFieldCellContentType.ContentType_Sprite;
					cell.TextKeyOrSpriteName = value.Substring("IMG_".Length);
				}
				else
				{
					cell.Type = ERecordFieldCellContentType.ContentType_Text;
					cell.TextKeyOrSpriteName = value;
				}
				bool header = row < config.ConstantRowNum;
				cell.BGSpriteName = header ? "guild_scrollview_item_bg" : "common_bg_text_wood";
				if (cell.Type == ERecordFieldCellContentType.ContentType_Sprite)
				{
					// Sprites are 50x40 in the header row and 30x30 below it; text cells get no
					// size.
					cell.SpriteSize = header ? new Vector2(50f, 40f) : new Vector2(30f, 30f);
				}
				// Cells are stored row by row, so the cell at row r, field f sits at r * fields +
				// f.
				config.FieldsConfigurations[n++] = cell;
			}
		}
		table.SetContent(config);
	}
}

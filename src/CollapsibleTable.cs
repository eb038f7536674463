/*
 * SetContent destroys the cells of any earlier call and rebuilds them row by row. Each cell is an
 * empty child object placed at its centre. Its optional background, sprite or label is cloned from
 * the templates as children of that cell.
 */
using System.Collections.Generic;
using UnityEngine;

/** A grid of cells (text or sprite on a background sprite) built from a CollapsibleTableConfiguration; laid out from the top-left corner. */
public class CollapsibleTable : MonoBehaviour
{
	public UISprite cellBGTemplate;
	public UILabel cellLabelTemplate;
	public UISprite cellSpriteTemplate;

	private readonly List<GameObject> cells = new List<GameObject>();

	public void SetContent(CollapsibleTableConfiguration config)
	{
		for (int i = 0; i < cells.Count; i++)
		{
			Destroy(cells[i]);
		}
		cells.Clear();

		float y = 0f;
		for (int row = 0; row < config.RecordsNum; row++)
		{
			float x = 0f;
			for (int field = 0; field < config.FieldsNumOfRecord; field++)
			{
				// Configurations are row-major: with 3 fields per record, row 1 field 2 is index
				// 1*3+2 = 5.
				FieldCellConfiguration cellConfig = config.FieldsConfigurations[row * config.FieldsNumOfRecord + field];
				float width = config.CellWidth[field];
				GameObject cell = NGUITools.AddChild(gameObject);
				cell.name = "cell_" + row + "_" + field;
				// This is the cell's centre, with x growing right from 0 and y growing downward as
				// negative values. For example, the first row with a column width of 100 and a
				// RowHeight of 40 gives (50, -20), and the next column starts at 100 + Padding.x.
				cell.transform.localPosition = new Vector3(x + width / 2f, -y - config.RowHeight / 2f, 0f);
				cells.Add(cell);

				if (cellBGTemplate != null && !string.IsNullOrEmpty(cellConfig.BGSpriteName))
				{
					UISprite bg = NGUITools.AddChild(cell, cellBGTemplate.gameObject).GetComponent<UISprite>();
					bg.spriteName = cellConfig.BGSpriteName;
					// The background template is stretched to the column width and row height so
					// it fills the cell.
					bg.transform.localScale = new Vector3(width, config.RowHeight, 1f);
				}
				// A sprite cell with no sprite template gets only its background; any other type
				// is shown as text when a label template exists.
				if (cellConfig.Type == ERecordFieldCellContentType.ContentType_Sprite)
				{
					if (cellSpriteTemplate != null)
					{
						UISprite sprite = NGUITools.AddChild(cell, cellSpriteTemplate.gameObject).GetComponent<UISprite>();
						sprite.spriteName = cellConfig.TextKeyOrSpriteName;
						sprite.transform.localScale = new Vector3(cellConfig.SpriteSize.x, cellConfig.SpriteSize.y, 1f);
					}
				}
				else if (cellLabelTemplate != null)
				{
					UILabel label = NGUITools.AddChild(cell, cellLabelTemplate.gameObject).GetComponent<UILabel>();
					label.text = cellConfig.TextKeyOrSpriteName;
				}
				x += width + config.Padding.x;
			}
			y += config.RowHeight + config.Padding.y;
		}
	}
}

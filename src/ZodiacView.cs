/*
 * Shows the graph for a zodiac id and caches each graph by id, creating it from its prefab on
 * first use. It fills the graph with pooled nodes, one for each reference that also has star data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZodiacView : MonoBehaviour
{
	[SerializeField] public Transform transRoot;
	[SerializeField] public ZodiacGraph[] prefabGraphs;
	[SerializeField] public ZodiacNode prefabNode;
	
	Dictionary<int, ZodiacGraph> dicGraphs = new Dictionary<int, ZodiacGraph>();
	List<ZodiacNode> listNodes = new List<ZodiacNode>();

	public int GraphCount { get { return prefabGraphs.Length; } }

	public void SetContent(ZodiacInfo vo)
	{
		// Ids are 1-based, so id 1 uses prefabGraphs[0]. Out-of-range ids change nothing.
		if (vo.id <= 0 || vo.id > prefabGraphs.Length)
			return;
		
		foreach (KeyValuePair<int, ZodiacGraph> pair in dicGraphs) {
			pair.Value.gameObject.SetActive(false);
		}

		ZodiacGraph graph = null;
		if (!dicGraphs.TryGetValue (vo.id, out graph)) {
			graph = Instantiate(prefabGraphs[vo.id-1]) as ZodiacGraph;
			graph.transform.parent = transRoot;
			graph.transform.localPosition = Vector3.zero;
			graph.transform.localScale = Vector3.one;
			graph.transform.localRotation = Quaternion.identity;
			dicGraphs.Add(vo.id, graph);	
		}
		graph.gameObject.SetActive(true);
		
		graph.otaBackground.SetMiscRes("zodiac_graph_"+vo.id, false);

		// All pooled nodes are hidden first. Then the first min(references, stars) nodes are
		// reused or created and shown. Example: 5 pooled nodes and 3 references leave two nodes
		// hidden.
		for (int i = 0; i < listNodes.Count; i++) {
			listNodes[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < graph.references.Length && i < vo.star.Length; i++) {
			ZodiacNode node = null;
			if (i < listNodes.Count){
				node = listNodes[i];
			} else {
				node = Instantiate(prefabNode) as ZodiacNode;
				listNodes.Add(node);
			}
			node.SetContent(graph.references[i], vo.star[i]);
			node.gameObject.SetActive(true);
		}
	}

	void OnClickHomeBtn(GameObject sender)
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}

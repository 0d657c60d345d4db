using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MyExtention {
	public static void SetActive(this Component self, bool isactive) {
		self.gameObject.SetActive(isactive);
	}

	/// <summary>
	/// Same length and the same values in the same order.
	/// </summary>
	public static bool ListEqual(this List<int> self, List<int> other) {
		return self.SequenceEqual(other);
	}

	/// <summary>
	/// Changes only the alpha, keeping the sprite's colour.
	/// </summary>
	public static void SetColor(this SpriteRenderer self, float alpha) {
		Color color = self.color;
		color.a = alpha;
		self.color = color;
	}

	public static Collider2D GetCollider2D(this Animator self) {
		return self.GetComponent<Collider2D>();
	}
}

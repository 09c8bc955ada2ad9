/*
 * Gives an item readable and writable links to its previous and next neighbours.
 */
using UnityEngine;

public interface IEZLinkedListItem<T> {
    T prev {
        get; set;
    }
    T next {
        get; set;
    }
}

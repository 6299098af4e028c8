/*
 * Builds a graph of trigger-volume nodes, tracks which nodes the player and monsters stand in, and
 * steers each monster by searching that graph for the player's node. A node's OnTriggerEnter
 * starts polling coroutines that run every 0.1 s until the tracked body leaves the node's area or
 * is destroyed. Player entries and exits update the shared static playerFoundAt and
 * playerCurrentlyIn, and monster entries and exits call EnterNode and LeaveNode on the navigator.
 * Any change to the player's node, or a destroyed node, asks every active navigator to recompute
 * its hint at the end of the frame. The hint is then passed to the navigator's listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// An edge to another node, stored by the target's game object name so it can be resolved again at
/// runtime through the static nodes dictionary.
/// </summary>
[Serializable]
public class MonsterNavigationNeighbour {
    public string name;
    public bool follow = true;
    public bool useJumpTriggers = true;
    public MonsterNavigationDirection direction;
    
    /// <summary>
    /// Cached target, not serialized, so after loading it is resolved again from name by the node
    /// getter.
    /// </summary>
    [NonSerialized] public MonsterNavigationNode _node;
    public MonsterNavigationNode node {
        get { 
            // A destroyed Unity object tests as false, so a cached reference to a deleted node
            // falls through to the lookup again.
            if (!_node) MonsterNavigationNode.nodes.TryGetValue(name, out _node);
            // When we cannot find the node, it might mean that there is a "stale" entry
            // in MonsterNavigationNode.nodes (deleted gameobject) or the node has not been
            // initialized.
            if (!_node) {
                // Rebuilds the whole dictionary from the objects in the scene, which drops stale
                // entries. With duplicate names, the last node found wins both in the dictionary
                // and for _node. This full scan runs on every access whose name has no live node.
                MonsterNavigationNode.nodes.Clear();
                foreach (MonsterNavigationNode candidate in (MonsterNavigationNode[])GameObject.FindObjectsOfType(typeof(MonsterNavigationNode))) {
                    string nodeName = candidate.gameObject.name;
                    MonsterNavigationNode.nodes[nodeName] = candidate;
                    if (nodeName == name) _node = candidate;
                }
            }
            return _node;
        }
        set { _node = value; }
    }
}

[Serializable]
public class MonsterNavigationNode : MonoBehaviour {
    /// <summary>
    /// Name of the node the player is considered to be in; it changes only when the player is in
    /// exactly one node.
    /// </summary>
    [NonSerialized] public static string playerFoundAt;
    [NonSerialized] public static List<string> playerCurrentlyIn = new List<string>();
    
    /// A Dictionary that maps Node names `gameObject.name` to MonsterNavigationNode instances.
    [NonSerialized] public static Dictionary<string, MonsterNavigationNode> nodes = new Dictionary<string, MonsterNavigationNode>();
    
    /// <summary>
    /// Clears all player tracking and makes every active navigator recompute its hint.
    /// </summary>
    public static void Reset() {
        playerFoundAt = string.Empty;
        playerCurrentlyIn.Clear();
        MonsterNavigator.GenerateNewHints();
    }
    
    /// All neighbours of this node.
    public List<MonsterNavigationNeighbour> neighbours = new List<MonsterNavigationNeighbour>();
    
    /// Iterate over all neighbours, returns all where node is not null.
    public IEnumerable<MonsterNavigationNeighbour> reachableNeighbours {
        // Each check goes through the node getter, so an unresolved neighbour can trigger a scene
        // scan here.
        get { foreach (var neighbour in neighbours) if (neighbour.node) yield return neighbour; }
    }
    
    /// Set `neighbour` as a neighbour of direction `direction`.
    public void SetNeighbour(MonsterNavigationNode neighbour, MonsterNavigationDirection direction) {
        // The old entry is replaced by the new one, so the neighbour appears once; only its follow
        // and jump settings carry over to the new entry.
        var old = neighbours.Find(e => e.node == neighbour);
        // The name stored is the key the node getter uses later to find this neighbour again.
        var n = new MonsterNavigationNeighbour() { node = neighbour, name = neighbour.gameObject.name, direction = direction };
        if (old != null) {
            // Keep existing settings
            n.follow = old.follow;
            n.useJumpTriggers = old.useJumpTriggers;
            neighbours.Remove(old);
        }
        neighbours.Add(n);
    }
    
    public void OnDrawGizmos() {
    }
        
    /// <summary>
    /// Removes the key and the back-links held by the nodes this node lists, then makes every
    /// navigator recompute its hint because the graph changed.
    /// </summary>
    public void OnDestroy() {
        nodes.Remove(gameObject.name);
        foreach (var neighbour in neighbours) {
            var node = neighbour.node;
            if (node) node.Disconnect(this);
        }
        MonsterNavigator.GenerateNewHints();
    }

    public void Disconnect(MonsterNavigationNode node) {
        neighbours.RemoveAll((e) => e.node == node);
    }

    /// <summary>
    /// playerFoundAt moves only when the player is in exactly one node. Example: enter A makes A
    /// the count-1 node, entering B makes the count 2 and A stays, and leaving A leaves only B, so
    /// PlayerLeaveNode picks B.
    /// </summary>
    public void PlayerEnterNode() {
        name = gameObject.name;
        if (!playerCurrentlyIn.Contains(name))
            playerCurrentlyIn.Add(name);
        if (playerCurrentlyIn.Count == 1) {
            playerFoundAt = name;
            MonsterNavigator.GenerateNewHints();
        }
    }
    
    /// <summary>
    /// With zero or two or more nodes left, playerFoundAt keeps its old value and no hints are
    /// requested.
    /// </summary>
    public void PlayerLeaveNode() {
        name = gameObject.name;
        playerCurrentlyIn.Remove(name);
        var count = playerCurrentlyIn.Count;
        if (count == 1) {
            playerFoundAt = playerCurrentlyIn[0];
            MonsterNavigator.GenerateNewHints();
        }
    }
    
    /// <summary>
    /// When set, an entry only counts after the body reports it is grounded; until then the polling
    /// coroutines wait.
    /// </summary>
    public bool requireGrounded;
    private bool playerEnteredButNotYetGrounded;

    /// Local area of node (cache this).
    private Vector2[] _localAreaVertices;
    public Vector2[] localAreaVertices {
        get {
            if (_localAreaVertices == null)
                _localAreaVertices = MathOfPlanes.GetVertsFromBox(this);
            return _localAreaVertices;
        }
    }
    
    /// Buffer for the transformed vertices of a tracked object.
    private Vector2[] o_vertices = new Vector2[4];
    
    /// The Player currently tracked by this Node.
    public Player player;
    
    private bool runningPlayerCheck;
    
    /// <summary>
    /// Polls every 0.1 s in two phases: first it waits for grounding, then it checks overlap with
    /// the node's area. It stops and reports a leave when the player is gone or no longer overlaps.
    /// runningPlayerCheck prevents OnTriggerEnter from starting a second copy.
    /// </summary>
    public IEnumerator CheckPlayer() {
        runningPlayerCheck = true;
        while (runningPlayerCheck) {
            if (playerEnteredButNotYetGrounded) {
                if (!player) {
                    PlayerLeaveNode();
                    runningPlayerCheck = false;
                    playerEnteredButNotYetGrounded = false;
                } else if (player.Grounded()) {
                    PlayerEnterNode();
                    playerEnteredButNotYetGrounded = false;
                }
            } else {
                bool escaped = false, dead = false;
                if (!player) dead = true;
                else {
                    // Moves the player's four corners into this node's local space so they can be
                    // compared with localAreaVertices.
                    OtherToLocal.Transformed4(player.localTransform, transform, player.verts, ref o_vertices);
                    if (!MathOfIntersection.HasIntersection(localAreaVertices, o_vertices)) escaped = true;
                }
                if (dead || escaped) {
                    PlayerLeaveNode();
                    runningPlayerCheck = false;
                }
            }
            // Skipping the wait once stopped lets the coroutine end in the same frame.
            if (runningPlayerCheck)
                yield return new WaitForSeconds(0.1f);
        }
    }
    
    /// <summary>
    /// Parallel to monsterEnteredButNotYetGrounded: index i in both lists describes the same
    /// monster, so every add and remove must touch both.
    /// </summary>
    public Boo.Lang.List<MonsterNavigator> monsters = new Boo.Lang.List<MonsterNavigator>();
    
    /// `true` if we are tracking the movements of Monsters right now.
    private bool runningMonsterCheck;

    Boo.Lang.List<bool> monsterEnteredButNotYetGrounded = new Boo.Lang.List<bool>();
    
    /// <summary>
    /// The index advances only when an entry is kept, because RemoveAt shifts later entries down.
    /// The loop ends once the list is empty, and a later trigger entry starts it again.
    /// </summary>
    public IEnumerator CheckMonsters() {
        runningMonsterCheck = true;
        while (runningMonsterCheck) {
            int index = 0;
            while (index < monsters.Count) {
                var monster = monsters[index];
                if (monsterEnteredButNotYetGrounded[index]) {
                    if (!monster) {
                        monsters.RemoveAt(index);
                        monsterEnteredButNotYetGrounded.RemoveAt(index);
                        // A monster that never grounded never had EnterNode called, so it is
                        // dropped without LeaveNode.
                        runningMonsterCheck = monsters.Count != 0;
                    } else {
                        if (monster.Grounded()) {
                            monster.EnterNode(this);
                            monsterEnteredButNotYetGrounded[index] = false;
                        }
                        index++;
                    }
                } else {
                    bool escaped = false, dead = false;
                    if (!monster) dead = true;
                    else {
                        OtherToLocal.Transformed4(monster.transform, transform, monster.verts, ref o_vertices);
                        if (!MathOfIntersection.HasIntersection(localAreaVertices, o_vertices)) escaped = true;
                    }
                    if (dead || escaped) {
                        monsters.RemoveAt(index);
                        monsterEnteredButNotYetGrounded.RemoveAt(index);
                        runningMonsterCheck = monsters.Count != 0;
                        // LeaveNode is skipped for a destroyed monster because there is no object
                        // to call.
                        if (monster) monster.LeaveNode(this);
                    } else index++;
                }
            }
            if (runningMonsterCheck)
                yield return new WaitForSeconds(0.1f);
        }
    }
    
    /// <summary>
    /// A new player replaces the tracked one. A collider is treated as a monster only if it has no
    /// Player component.
    /// </summary>
    public void OnTriggerEnter(Collider collider) {
        var self = this;
        var player = collider.GetComponent<Player>();
        if (player) {
            // start tracking player
            this.player = player;
            if (requireGrounded && !player.Grounded()) {
                playerEnteredButNotYetGrounded = true;
            } else {
                self.PlayerEnterNode();
            }
            if (!runningPlayerCheck)
                StartCoroutine(self.CheckPlayer());
        }
        var monster = player ? null : collider.GetComponent<MonsterNavigator>();
        // The Contains check keeps each monster tracked only once, which keeps the two parallel
        // lists aligned.
        if (monster && !monsters.Contains(monster)) { // Want to track monsters only once
            monsters.Push(monster);
            if (requireGrounded && !monster.Grounded()) {
                monsterEnteredButNotYetGrounded.Push(true);
            } else {
                monster.EnterNode(this);
                monsterEnteredButNotYetGrounded.Push(false);
            }
            if (!runningMonsterCheck)
                StartCoroutine(self.CheckMonsters());
        }
    }
}

/// <summary>
/// A search entry: the edge reached, plus the hint of the first step taken from the monster's
/// current node on the way to it.
/// </summary>
[Serializable]
public class MonsterNavigationPathNode {
    public MonsterNavigationNeighbour neighbour;
    public MonsterNavigationHint hint;
    public MonsterNavigationPathNode(MonsterNavigationNeighbour n, MonsterNavigationHint h) {
        neighbour = n;
        hint = h;
    }
}

[Serializable]
public class MonsterNavigator : MonoBehaviour {
    [NonSerialized] private static List<MonsterNavigator> navigators = new List<MonsterNavigator>();
    private Vector2[] _verts;
    /// <summary>
    /// Corners of the BoxCollider in local x/y, ordered bottom-left, top-left, top-right,
    /// bottom-right, and computed once. Example: size (2,4) and centre (0,1) give (-1,-1), (-1,3),
    /// (1,3), (1,-1). Later collider changes are not picked up.
    /// </summary>
    public Vector2[] verts {
        get {
            if (_verts == null) {
                var boxCollider = GetComponent<BoxCollider>();
                if (boxCollider) {
                    float tx = boxCollider.size.x * 0.5f;
                    float ty = boxCollider.size.y * 0.5f;
                    float cx = boxCollider.center.x;
                    float cy = boxCollider.center.y;
                    _verts = new Vector2[] {
                        new Vector2(cx - tx, cy - ty),
                        new Vector2(cx - tx, cy + ty),
                        new Vector2(cx + tx, cy + ty),
                        new Vector2(cx + tx, cy - ty)
                    };
                } else {
                    // Without a BoxCollider, the corners are those of a unit square around the
                    // centre.
                    _verts = new Vector2[] {
                        new Vector2(-0.5f, -0.5f),
                        new Vector2(-0.5f, 0.5f),
                        new Vector2(0.5f, 0.5f),
                        new Vector2(0.5f, -0.5f)
                    };
                }
            }
            return _verts;
        }
    }

    IMonsterNavigatorListener listener;
    private List<MonsterNavigationNode> nodes = new List<MonsterNavigationNode>();
    private MonsterNavigationNode currentNode;
    [NonSerialized]
    public Transform localTransform;
    
    /// <summary>
    /// Registration in the static list is what lets GenerateNewHints reach this navigator.
    /// </summary>
    public void Awake() {
        localTransform = transform;
        navigators.Add(this);
    }
    
    public void OnDestroy() { navigators.Remove(this); }
    
    /// <summary>
    /// Requires Listen to have been called first.
    /// </summary>
    public bool Grounded() {
        return listener.Grounded();
    }
    
    public void Listen(IMonsterNavigatorListener l) { listener = l; }
    
    /// <summary>
    /// Only the first node entered becomes currentNode; overlapping nodes wait in the list.
    /// </summary>
    public void EnterNode(MonsterNavigationNode node) {
        var self = this;
        nodes.Add(node);
        if (nodes.Count == 1) {
            currentNode = node;
            self.GenerateHint();
        }
    }
    
    /// <summary>
    /// With one node left it becomes current and a hint is sent. With none left, currentNode is
    /// null, so GenerateHint returns early without sending anything.
    /// </summary>
    public void LeaveNode(MonsterNavigationNode node) {
        var self = this;
        nodes.Remove(node);
        int count = nodes.Count;
        if (count == 0) {
            currentNode = null;
        } else if (count == 1) {
            currentNode = nodes[0];
            self.GenerateHint();
        }
    }
    
    bool generateNewHint;
    /// <summary>
    /// Inactive navigators are skipped. Active ones defer the work to the end of the frame.
    /// </summary>
    public static void GenerateNewHints() {
        foreach (MonsterNavigator hintTrigger in navigators) {
            if (hintTrigger && hintTrigger.gameObject.activeInHierarchy)
                hintTrigger.HintGenerationSetup();
        }
    }
    
    /// <summary>
    /// Left maps to a left hint and every other direction to a right hint, with the jump or
    /// don't-jump variant chosen by useJumpTriggers.
    /// </summary>
    private static MonsterNavigationHint NavigationHint(MonsterNavigationNeighbour d) {
        switch (d.direction) {
            case MonsterNavigationDirection.Left:
            return d.useJumpTriggers ? MonsterNavigationHint.JumpLeft : MonsterNavigationHint.DontJumpLeft;
            default:
            return d.useJumpTriggers ? MonsterNavigationHint.JumpRight : MonsterNavigationHint.DontJumpRight;
        }
    }
    
    /// <summary>
    /// The flag merges every request made in one frame into a single end-of-frame run.
    /// </summary>
    private void HintGenerationSetup() {
        var self = this;
        // Do not queue up another generation of hints
        if (!generateNewHint) {
            generateNewHint = true;
            StartCoroutine(self.ScheduleHintGenerationEOF());
        }
    }
    
    /// Inside the coroutine it is always ensured that playerFoundAt will
    /// have its final value.
    private IEnumerator ScheduleHintGenerationEOF() {
        // By the end of the frame, all trigger entries and exits from that frame have updated
        // playerFoundAt.
        yield return new WaitForEndOfFrame();
        generateNewHint = false;
        GenerateHint();
    }
    
    // BFS navigation
    private void GenerateHint() {
        var self = this;
        if (!currentNode) return;
        // Found the node!
        if (currentNode.gameObject.name == MonsterNavigationNode.playerFoundAt)
            self.SendHint(MonsterNavigationHint.InRange);
        else {
            // Keeps track of seen nodes
            var seen = new Boo.Lang.List();
            // The first level is the current node's direct neighbours. They are not added to seen,
            // so only nodes queued on deeper levels are recorded there.
            var queue = new List<MonsterNavigationPathNode>(
                from d in currentNode.reachableNeighbours
                select new MonsterNavigationPathNode(d, NavigationHint(d)));
            // Limits the search to 30 levels; beyond that, None is sent.
            int joyBreaker = 30;
            int k = 0;
            while ((k++) < joyBreaker && queue.Count != 0) {
                // dump queue into queue2 and build queue afterwards
                var queue2 = new List<MonsterNavigationPathNode>(queue);
                queue.Clear();
                foreach (var h in queue2) {
                    var node = h.neighbour.node;
                    // Nodes are matched to the player by game object name, not by reference.
                    if (node && node.gameObject.name == MonsterNavigationNode.playerFoundAt) {
                        self.SendHint(h.hint);
                        return;
                    }
                    if (node)
                        foreach (var d in node.reachableNeighbours) {
                            var n = d.node;
                            if (!n) continue;
                            if (!seen.Contains(n)) {
                                seen.Add(n);
                                queue.Add(new MonsterNavigationPathNode(d, h.hint));
                            }
                        }
                }
            }
            // Reached when the queue runs empty or the level limit is hit.
            self.SendHint(MonsterNavigationHint.None);
        }
    }
    
    /// <summary>
    /// Does nothing until a listener is registered.
    /// </summary>
    private void SendHint(MonsterNavigationHint hint) {
        if (listener != null)
            listener.OnNewHint(hint);
    }
}

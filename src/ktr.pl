% The passes over the facts that Main asserts: typ/2, globalVariable/2, constructionRoot/1,
% definitionRoot/2 and outputPath/1. Each sub-construction occurrence becomes a fact
% construction(Id, ParentId, Kind, Term, Type, Context); Id is Root-N, N counting in pre-order.
:- use_module(library(sgml)).
:- dynamic typ/2, globalVariable/2, constructionRoot/1, definitionRoot/2, outputPath/1,
   root/3, construction/6.

% processID: numbers the roots, constructions in script order, then definitions with their name.
processID :-
    findall(''-C, constructionRoot(C), Cs),
    findall(Name-C, definitionRoot(Name, C), Ds),
    append(Cs, Ds, Roots),
    forall(nth1(R, Roots, Name-C), assertz(root(R, Name, C))).

% tilTransfer: one fact per occurrence; a root's own fact has its root number as parent.
tilTransfer :-
    forall(root(R, _, C), (flag(occurrence, _, 0), transfer(C, R, R))).

transfer(C, Parent, R) :-
    flag(occurrence, N, N + 1),
    N1 is N + 1,
    parts(C, Kind, Subs),
    assertz(construction(R-N1, Parent, Kind, C, none, none)),
    forall(member(Sub, Subs), transfer(Sub, R-N1, R)).

parts(tr(X), trivialisation, Subs) :- !, executed(X, Subs).
parts(komp(F, As), composition, [F|As]) :- !.
parts(^(_, Body), closure, [Body]) :- !.
parts(exec(_, X), execution, Subs) :- !, executed(X, Subs).
parts(_, variable, []).

executed(X, []) :- entity(X), !.
executed(X, [X]).

% An entity is a number or an atom that does not start lower-case; variables do.
entity(X) :- number(X), !.
entity(X) :- atom(X), \+ (sub_atom(X, 0, 1, _, F), char_type(F, lower(_))).

% determineType: the type of each occurrence, within the closures around it.
determineType :-
    forall(construction(Id, P, K, C, _, X),
           (   env(Id, Env), type(C, Env, T),
               retract(construction(Id, P, K, C, _, X)),
               assertz(construction(Id, P, K, C, T, X)) )).

% The bindings of the closures around an occurrence, innermost first.
env(Id, Env) :-
    (   construction(Id, P, _, _, _, _), construction(P, _, Kind, C, _, _)
    ->  env(P, Outer),
        (   Kind == closure -> C = ^(Vars, _), append(Vars, Outer, Env) ; Env = Outer )
    ;   Env = []
    ).

type(V, Env, T) :- atom(V), !, varType(V, Env, T).
type(tr(X), _, T) :- entity(X), !, entityType(X, T).
type(tr(_), _, *) :- !.
type(komp(F, As), Env, R) :- type(F, Env, TF), TF = [R|Ts], maplist(argMatches(Env), As, Ts), !.
type(^(Vars, Body), Env, [TB|VarTypes]) :- !,
    append(Vars, Env, Inner),
    type(Body, Inner, TB),
    maplist(bindingType(Inner), Vars, VarTypes).
type(exec(1, X), Env, T) :- !, ( entity(X) -> entityType(X, T) ; type(X, Env, T) ).
type(exec(_, tr(C)), Env, T) :- \+ entity(C), !, type(C, Env, T).
type(exec(_, _), _, 'Any') :- !.
type(_, _, error).

bindingType(Env, [V|_], T) :- varType(V, Env, T).

% The innermost binding's type; where it left the type out or nothing binds the variable, the
% global variable's type, else w... World and t... Time (the @wt notation makes them), else Any.
varType(V, Env, T) :- memberchk([V|Typed], Env), Typed = [T], !.
varType(V, _, T) :- globalVariable(V, T), !.
varType(V, _, 'World') :- sub_atom(V, 0, 1, _, w), !.
varType(V, _, 'Time') :- sub_atom(V, 0, 1, _, t), !.
varType(_, _, 'Any').

entityType(E, T) :- typ(E, T), !.
entityType(E, T) :- builtin(E, T), !.
entityType(E, 'Int') :- integer(E), !.
entityType(E, 'Real') :- number(E), !.
entityType(_, error).

builtin(E, 'Bool') :- memberchk(E, ['True', 'False']).
builtin('Not', ['Bool', 'Bool']).
builtin(E, ['Bool', 'Bool', 'Bool']) :- memberchk(E, ['And', 'Or', 'Implies']).
builtin(E, ['Bool', ['Bool', 'Any']]) :- memberchk(E, ['ForAll', 'Exist']).
builtin(E, ['Real', 'Real', 'Real']) :- memberchk(E, [+, -, *, /]).
builtin(>, ['Bool', 'Real', 'Real']).
builtin(=, ['Bool', 'Any', 'Any']).

argMatches(Env, A, Wanted) :- type(A, Env, T), matches(T, Wanted).

% Equal, either is Any, or Int where Real is wanted; function types match part by part.
matches(T, W) :- ( T == W ; T == 'Any' ; W == 'Any' ; T == 'Int', W == 'Real' ), !.
matches(T, W) :- is_list(T), is_list(W), maplist(matches, T, W).

% computeContext: hyper where displayed by a trivialisation; a used occurrence of a function
% type that is not the function of a composition is int, every other used one ext.
computeContext :-
    forall(root(R, _, _), context(R-1, used)).

context(Id, Role) :-
    retract(construction(Id, P, K, C, T, _)),
    (   Role == shown -> X = hyper
    ;   T = [_|_], Role \== function -> X = int
    ;   X = ext
    ),
    assertz(construction(Id, P, K, C, T, X)),
    findall(Ch, construction(Ch, Id, _, _, _, _), Chs),
    forall(nth1(I, Chs, Ch), (childRole(Role, C, I, R), context(Ch, R))).

childRole(shown, _, _, shown) :- !.
childRole(_, komp(_, _), 1, function) :- !.
childRole(executed, tr(_), _, used) :- !.
childRole(_, tr(_), _, shown) :- !.
childRole(_, exec(N, _), _, executed) :- N >= 2, !.
childRole(_, _, _, used).

% writeToXML: one tree per root, nested as the constructions nest.
writeToXML :-
    outputPath(Path),
    findall(element(root, [number=R, name=Name], [E]), (root(R, Name, _), xmlTree(R-1, E)), Roots),
    setup_call_cleanup(open(Path, write, S),
                       xml_write(S, element(constructions, [], Roots), []),
                       close(S)).

xmlTree(Id, element(construction, [id=IdText, kind=K, term=Term, type=Type, context=X], Es)) :-
    construction(Id, _, K, C, T, X),
    format(atom(IdText), '~w', [Id]),
    text(C, Term),
    text(T, Type),
    findall(E, (construction(Ch, Id, _, _, _, _), xmlTree(Ch, E)), Es).

text(Term, Text) :- format(atom(Text), '~W', [Term, [quoted(true), ignore_ops(true)]]).

% writeSummary2: each root with its type, its sub-constructions, and the count of type errors.
writeSummary2 :-
    forall(root(R, Name, _),
           (   construction(R-1, _, _, _, T, _), text(T, Type),
               format('~nConstruction ~w ~w: ~w~n', [R, Name, Type]),
               summary(R-1, 2) )),
    aggregate_all(count, construction(_, _, _, _, error, _), Errors),
    format('~nType errors: ~w~n', [Errors]).

summary(Id, Indent) :-
    construction(Id, _, K, C, T, X),
    text(C, Term), text(T, Type),
    format('~t~*|~w ~w: ~w, ~w~n', [Indent, K, Term, Type, X]),
    Inner is Indent + 2,
    forall(construction(Ch, Id, _, _, _, _), summary(Ch, Inner)).

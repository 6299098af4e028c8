using Boo.Lang;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using System;
using System.Collections;

public sealed partial class SutherlandMacro : LexicalInfoPreservingGeneratorMacro
{
    internal sealed partial class ExpandGenerator : GenericGenerator<Node>
    {
        internal sealed partial class ExpandEnumerator : GenericGeneratorEnumerator<Node>, IEnumerator
        {
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        {
                            Method edgesMethod = new Method(LexicalInfo.Empty)
                            {
                                Modifiers = TypeMemberModifiers.Static,
                                Name = "SutherlandHodgmanEdges",
                                Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[]
                                {
                                    new ParameterDeclaration(LexicalInfo.Empty)
                                    {
                                        Name = "local",
                                        Type = new ArrayTypeReference(LexicalInfo.Empty)
                                        {
                                            IsPointer = false,
                                            ElementType = TypeReference.Lift(type)
                                        }
                                    },
                                    new ParameterDeclaration(LexicalInfo.Empty)
                                    {
                                        Name = "remote",
                                        Type = new ArrayTypeReference(LexicalInfo.Empty)
                                        {
                                            IsPointer = false,
                                            ElementType = new SimpleTypeReference(LexicalInfo.Empty) { IsPointer = false, Name = "Vector2" }
                                        }
                                    },
                                    new ParameterDeclaration(LexicalInfo.Empty)
                                    {
                                        Name = "output",
                                        Type = new GenericTypeReference(LexicalInfo.Empty)
                                        {
                                            IsPointer = false,
                                            Name = "List",
                                            GenericArguments = TypeReferenceCollection.FromArray(new TypeReference[]
                                            {
                                                new SimpleTypeReference(LexicalInfo.Empty) { IsPointer = false, Name = "Vector2" }
                                            })
                                        },
                                        Modifiers = ParameterModifiers.Ref
                                    }
                                }),
                                Body = new Block(LexicalInfo.Empty)
                                {
                                    Statements = StatementCollection.FromArray(new Statement[]
                                    {
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "SutherlandHodgmanEdgesToResult" },
                                            Arguments = ExpressionCollection.FromArray(new Expression[]
                                            {
                                                new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                new ReferenceExpression(LexicalInfo.Empty) { Name = "remote" }
                                            })
                                        }),
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Clear",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "output" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_len" },
                                            Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            }
                                        }),
                                        Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_len" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                    {
                                                        Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                        {
                                                            Name = "Add",
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "output" }
                                                        },
                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                        {
                                                            new SlicingExpression(LexicalInfo.Empty)
                                                            {
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" },
                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                {
                                                                    new Slice(LexicalInfo.Empty)
                                                                    {
                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" }
                                                                    }
                                                                })
                                                            }
                                                        })
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.InPlaceAddition,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" },
                                                        Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                    })
                                                })
                                            }
                                        })
                                    })
                                }
                            };
                            return Yield(3, edgesMethod);
                        }
                    case 3:
                        YieldDefault(1);
                        return false;
                }

                if (sutherland == null) throw new ArgumentNullException("sutherland");
                owner.__macro = sutherland;
                MacroStatement macroStatement = sutherland;
                if (macroStatement.Name != "sutherland" || 1 != macroStatement.Arguments.Count || !(macroStatement.Arguments[0] is ReferenceExpression))
                {
                    throw new Exception("`sutherland` macro invocation argument(s) did not match definition: `sutherland((type as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
                }
                type = (ReferenceExpression)macroStatement.Arguments[0];

                Method toResultMethod = new Method(LexicalInfo.Empty)
                {
                    Modifiers = TypeMemberModifiers.Static,
                    Name = "SutherlandHodgmanEdgesToResult",
                    Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[]
                    {
                        new ParameterDeclaration(LexicalInfo.Empty)
                        {
                            Name = "local",
                            Type = new ArrayTypeReference(LexicalInfo.Empty)
                            {
                                IsPointer = false,
                                ElementType = TypeReference.Lift(type)
                            }
                        },
                        new ParameterDeclaration(LexicalInfo.Empty)
                        {
                            Name = "remote",
                            Type = new ArrayTypeReference(LexicalInfo.Empty)
                            {
                                IsPointer = false,
                                ElementType = new SimpleTypeReference(LexicalInfo.Empty) { IsPointer = false, Name = "Vector2" }
                            }
                        }
                    }),
                    Body = new Block(LexicalInfo.Empty)
                    {
                        Statements = StatementCollection.FromArray(new Statement[]
                        {
                            Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                            {
                                Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                {
                                    Name = "Clear",
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" },
                                Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote_len" },
                                Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                {
                                    Name = "Length",
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote" }
                                }
                            }),
                            Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                            {
                                Condition = new BinaryExpression(LexicalInfo.Empty)
                                {
                                    Operator = BinaryOperatorType.LessThan,
                                    Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" },
                                    Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote_len" }
                                },
                                Block = new Block(LexicalInfo.Empty)
                                {
                                    Statements = StatementCollection.FromArray(new Statement[]
                                    {
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Add",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            },
                                            Arguments = ExpressionCollection.FromArray(new Expression[]
                                            {
                                                new SlicingExpression(LexicalInfo.Empty)
                                                {
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote" },
                                                    Indices = SliceCollection.FromArray(new Slice[]
                                                    {
                                                        new Slice(LexicalInfo.Empty)
                                                        {
                                                            Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" }
                                                        }
                                                    })
                                                }
                                            })
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.InPlaceAddition,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                        })
                                    })
                                }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                Right = new SlicingExpression(LexicalInfo.Empty)
                                {
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                    Indices = SliceCollection.FromArray(new Slice[]
                                    {
                                        new Slice(LexicalInfo.Empty)
                                        {
                                            Begin = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 3L, IsLong = false }
                                        }
                                    })
                                }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" },
                                Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "local_len" },
                                Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                {
                                    Name = "Length",
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" }
                                }
                            }),
                            Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                            {
                                Condition = new BinaryExpression(LexicalInfo.Empty)
                                {
                                    Operator = BinaryOperatorType.LessThan,
                                    Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" },
                                    Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "local_len" }
                                },
                                Block = new Block(LexicalInfo.Empty)
                                {
                                    Statements = StatementCollection.FromArray(new Statement[]
                                    {
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Clear",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "result_len" },
                                            Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            }
                                        }),
                                        Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "result_len" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                    {
                                                        Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                        {
                                                            Name = "Add",
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                                        },
                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                        {
                                                            new SlicingExpression(LexicalInfo.Empty)
                                                            {
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" },
                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                {
                                                                    new Slice(LexicalInfo.Empty)
                                                                    {
                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" }
                                                                    }
                                                                })
                                                            }
                                                        })
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.InPlaceAddition,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" },
                                                        Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                    })
                                                })
                                            }
                                        }),
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Clear",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_local" },
                                            Right = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.Subtraction,
                                                Left = new SlicingExpression(LexicalInfo.Empty)
                                                {
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                    Indices = SliceCollection.FromArray(new Slice[]
                                                    {
                                                        new Slice(LexicalInfo.Empty)
                                                        {
                                                            Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                        }
                                                    })
                                                },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" }
                                            }
                                        }),
                                        Statement.Lift(new UnlessStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                    {
                                                        Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                        {
                                                            Name = "Clear",
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                        }
                                                    }),
                                                    Statement.Lift(new ReturnStatement(LexicalInfo.Empty))
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                            Right = new SlicingExpression(LexicalInfo.Empty)
                                            {
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                Indices = SliceCollection.FromArray(new Slice[]
                                                {
                                                    new Slice(LexicalInfo.Empty)
                                                    {
                                                        Begin = new BinaryExpression(LexicalInfo.Empty)
                                                        {
                                                            Operator = BinaryOperatorType.Subtraction,
                                                            Left = new MemberReferenceExpression(LexicalInfo.Empty)
                                                            {
                                                                Name = "Count",
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                                            },
                                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                        }
                                                    }
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_edge_remote" },
                                            Right = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.Subtraction,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" },
                                            Right = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new MethodInvocationExpression(LexicalInfo.Empty)
                                                {
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "Cross2D" },
                                                    Arguments = ExpressionCollection.FromArray(new Expression[]
                                                    {
                                                        new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_local" },
                                                        new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_edge_remote" }
                                                    })
                                                },
                                                Right = new DoubleLiteralExpression(LexicalInfo.Empty) { Value = 0.0, IsSingle = true }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_len" },
                                            Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                            }
                                        }),
                                        Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_len" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_remote" },
                                                        Right = new BinaryExpression(LexicalInfo.Empty)
                                                        {
                                                            Operator = BinaryOperatorType.Subtraction,
                                                            Left = new SlicingExpression(LexicalInfo.Empty)
                                                            {
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                {
                                                                    new Slice(LexicalInfo.Empty)
                                                                    {
                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                    }
                                                                })
                                                            },
                                                            Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" }
                                                        }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_inside" },
                                                        Right = new BinaryExpression(LexicalInfo.Empty)
                                                        {
                                                            Operator = BinaryOperatorType.LessThan,
                                                            Left = new MethodInvocationExpression(LexicalInfo.Empty)
                                                            {
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "Cross2D" },
                                                                Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                {
                                                                    new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_local" },
                                                                    new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_remote" }
                                                                })
                                                            },
                                                            Right = new DoubleLiteralExpression(LexicalInfo.Empty) { Value = 0.0, IsSingle = true }
                                                        }
                                                    }),
                                                    Statement.Lift(new IfStatement(LexicalInfo.Empty)
                                                    {
                                                        Condition = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_inside" },
                                                        TrueBlock = new Block(LexicalInfo.Empty)
                                                        {
                                                            Statements = StatementCollection.FromArray(new Statement[]
                                                            {
                                                                Statement.Lift(new IfStatement(LexicalInfo.Empty)
                                                                {
                                                                    Condition = new UnaryExpression(LexicalInfo.Empty)
                                                                    {
                                                                        Operator = UnaryOperatorType.LogicalNot,
                                                                        Operand = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" }
                                                                    },
                                                                    TrueBlock = new Block(LexicalInfo.Empty)
                                                                    {
                                                                        Statements = StatementCollection.FromArray(new Statement[]
                                                                        {
                                                                            Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                                            {
                                                                                Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                                                {
                                                                                    Name = "Add",
                                                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                                                },
                                                                                Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                {
                                                                                    new MethodInvocationExpression(LexicalInfo.Empty)
                                                                                    {
                                                                                        Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "ComputeIntersection" },
                                                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                        {
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                                                                    }
                                                                                                })
                                                                                            },
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                                                    }
                                                                                                })
                                                                                            }
                                                                                        })
                                                                                    }
                                                                                })
                                                                            })
                                                                        })
                                                                    }
                                                                }),
                                                                Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                                {
                                                                    Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                                    {
                                                                        Name = "Add",
                                                                        Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                                    },
                                                                    Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                    {
                                                                        new SlicingExpression(LexicalInfo.Empty)
                                                                        {
                                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                            Indices = SliceCollection.FromArray(new Slice[]
                                                                            {
                                                                                new Slice(LexicalInfo.Empty)
                                                                                {
                                                                                    Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                                }
                                                                            })
                                                                        }
                                                                    })
                                                                })
                                                            })
                                                        },
                                                        FalseBlock = new Block(LexicalInfo.Empty)
                                                        {
                                                            Statements = StatementCollection.FromArray(new Statement[]
                                                            {
                                                                Statement.Lift(new IfStatement(LexicalInfo.Empty)
                                                                {
                                                                    Condition = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" },
                                                                    TrueBlock = new Block(LexicalInfo.Empty)
                                                                    {
                                                                        Statements = StatementCollection.FromArray(new Statement[]
                                                                        {
                                                                            Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                                            {
                                                                                Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                                                {
                                                                                    Name = "Add",
                                                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                                                },
                                                                                Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                {
                                                                                    new MethodInvocationExpression(LexicalInfo.Empty)
                                                                                    {
                                                                                        Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "ComputeIntersection" },
                                                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                        {
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                                                                    }
                                                                                                })
                                                                                            },
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                                                    }
                                                                                                })
                                                                                            }
                                                                                        })
                                                                                    }
                                                                                })
                                                                            })
                                                                        })
                                                                    }
                                                                })
                                                            })
                                                        }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                        Right = new SlicingExpression(LexicalInfo.Empty)
                                                        {
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                            Indices = SliceCollection.FromArray(new Slice[]
                                                            {
                                                                new Slice(LexicalInfo.Empty)
                                                                {
                                                                    Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                }
                                                            })
                                                        }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_edge_remote" },
                                                        Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_remote" }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" },
                                                        Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_inside" }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.InPlaceAddition,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" },
                                                        Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                    })
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                            Right = new SlicingExpression(LexicalInfo.Empty)
                                            {
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                Indices = SliceCollection.FromArray(new Slice[]
                                                {
                                                    new Slice(LexicalInfo.Empty)
                                                    {
                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                    }
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.InPlaceAddition,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                        })
                                    })
                                }
                            })
                        })
                    }
                };
                return Yield(2, toResultMethod);
            }
        }
    }
}
